// Replacement for Prism 8 with its DryIoc container (not served here): only the register and
// resolve calls this project makes, with constructor injection by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        T Resolve<T>() => (T)Resolve(typeof(T));
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry RegisterInstance<T>(T instance) where T : notnull => RegisterInstance(typeof(T), instance);

        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom => RegisterSingleton(typeof(TFrom), typeof(TTo));

        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom => Register(typeof(TFrom), typeof(TTo));

        /// <summary>Registers a view shown by the dialog service under a name, with its view model.</summary>
        IContainerRegistry RegisterDialog<TView, TViewModel>(string name)
        {
            Register(typeof(TViewModel), typeof(TViewModel));
            // Prism's RegisterDialog registers the view for navigation under the name. This stub
            // instead registers the view model as transient and records the name, view and view
            // model as a DialogRegistration.
            return RegisterInstance(typeof(DialogRegistration), new DialogRegistration(name, typeof(TView), typeof(TViewModel)));
        }
    }

    /// <summary>A dialog view and its view model under a name.</summary>
    public record DialogRegistration(string Name, Type View, Type ViewModel);
}

namespace DryIoc
{
    /// <summary>The container: registrations by type; unregistered concrete types are built each time.</summary>
    public class Container : IContainerRegistry, IContainerProvider
    {
        private readonly Dictionary<Type, Func<object>> _factories = new();
        private readonly List<DialogRegistration> _dialogs = new();

        public IReadOnlyList<DialogRegistration> Dialogs => _dialogs;

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            // In DryIoc, any instance given to RegisterInstance can be resolved by its type. Here
            // a DialogRegistration only joins Dialogs, so resolving its type never returns it.
            if (instance is DialogRegistration dialog)
            {
                _dialogs.Add(dialog);
            }
            else
            {
                _factories[type] = () => instance;
            }

            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            var instance = new Lazy<object>(() => Create(to));
            _factories[from] = () => instance.Value;
            return this;
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            _factories[from] = () => Create(to);
            return this;
        }

        public object Resolve(Type type)
        {
            return _factories.TryGetValue(type, out var factory) ? factory() : Create(type);
        }

        private object Create(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new InvalidOperationException($"{type} is not registered.");
            }

            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }
}
