// Replacement for Prism 8 (not served here): only the members this project calls, written from its
// callers. The parameter and result classes hold no WPF type, so view models load without WPF.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prism.Common;

namespace Prism.Common
{
    /// <summary>Named values handed between views.</summary>
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object?>>
    {
        private readonly List<KeyValuePair<string, object?>> _entries = new();

        public void Add(string key, object? value) => _entries.Add(new KeyValuePair<string, object?>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        /// <summary>The first value under the key; default where the key is missing or holds null.</summary>
        public T GetValue<T>(string key)
        {
            foreach (var entry in _entries)
            {
                if (entry.Key == key && entry.Value is T value)
                {
                    return value;
                }
            }

            return default!;
        }

        public IEnumerator<KeyValuePair<string, object?>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        Abort = 3,
        Cancel = 2,
        Ignore = 5,
        No = 7,
        None = 0,
        OK = 1,
        Retry = 4,
        Yes = 6
    }

    public interface IDialogParameters
    {
        void Add(string key, object? value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }

        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult()
            : this(ButtonResult.None)
        {
        }

        public DialogResult(ButtonResult result)
            : this(result, new DialogParameters())
        {
        }

        public DialogResult(ButtonResult result, IDialogParameters parameters)
        {
            Result = result;
            Parameters = parameters;
        }

        public IDialogParameters Parameters { get; }

        public ButtonResult Result { get; }
    }

    /// <summary>A view model shown by the dialog service.</summary>
    public interface IDialogAware
    {
        event Action<IDialogResult> RequestClose;

        string Title { get; }

        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);
    }

    /// <summary>Shows a registered dialog modally; parameters and callback may be null.</summary>
    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters? parameters, Action<IDialogResult>? callback);

        void ShowDialog(string name, IDialogParameters? parameters) => ShowDialog(name, parameters, null);
    }
}
