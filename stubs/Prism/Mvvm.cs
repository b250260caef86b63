// Replacement for Prism 8 (not served here): only the members this project calls, written from its
// callers. No WPF type appears in these classes, so view models load without WPF.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Input;

namespace Prism.Mvvm
{
    /// <summary>Base of bindable objects.</summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace Prism.Commands
{
    using Prism.Mvvm;

    /// <summary>
    /// Base of the commands. CanExecuteChanged is raised on the synchronization context the command
    /// was made on (the UI thread), since the store may notify from other threads.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext? _context = SynchronizationContext.Current;

        public event EventHandler? CanExecuteChanged;

        public abstract bool CanExecute(object? parameter);

        public abstract void Execute(object? parameter);

        public void RaiseCanExecuteChanged()
        {
            if (_context != null && _context != SynchronizationContext.Current)
            {
                _context.Post(_ => CanExecuteChanged?.Invoke(this, EventArgs.Empty), null);
            }
            else
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Raises CanExecuteChanged whenever the named property of the owner changes.</summary>
        protected void Observe<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            // Only a single property read off a captured owner, such as () => Name, is observed in
            // this stub, and any other expression is silently ignored. Prism also follows nested
            // property paths and throws NotSupportedException for expressions it cannot observe.
            if (propertyExpression.Body is MemberExpression member
                && member.Expression is ConstantExpression owner
                && owner.Value is INotifyPropertyChanged notifier)
            {
                var name = member.Member.Name;
                notifier.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == name)
                    {
                        RaiseCanExecuteChanged();
                    }
                };
            }
        }
    }

    /// <summary>A command without parameter.</summary>
    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute)
            : this(execute, () => true)
        {
        }

        /// <summary>
        /// This stub accepts null delegates, here and in DelegateCommand&lt;T&gt;, whereas Prism's
        /// constructors throw ArgumentNullException.
        /// </summary>
        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object? parameter) => _canExecute();

        public override void Execute(object? parameter) => _execute();

        public bool CanExecute() => _canExecute();

        public void Execute() => _execute();

        public DelegateCommand ObservesProperty<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            Observe(propertyExpression);
            return this;
        }
    }

    /// <summary>A command with one parameter.</summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute)
            : this(execute, _ => true)
        {
        }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object? parameter) => _canExecute((T)parameter!);

        public override void Execute(object? parameter) => _execute((T)parameter!);

        public bool CanExecute(T parameter) => _canExecute(parameter);

        public void Execute(T parameter) => _execute(parameter);

        public DelegateCommand<T> ObservesProperty<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            Observe(propertyExpression);
            return this;
        }
    }
}
