// Replacement for the Redux.NET package (not served here): only the members this project calls,
// written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Redux
{
    /// <summary>An action dispatched to a store.</summary>
    public interface IAction
    {
    }

    /// <summary>Passes an action on and returns it.</summary>
    public delegate IAction Dispatcher(IAction action);

    /// <summary>Computes the next state from the current state and an action.</summary>
    public delegate TState Reducer<TState>(TState previousState, IAction action);

    /// <summary>Wraps the dispatcher of a store.</summary>
    public delegate Func<Dispatcher, Dispatcher> Middleware<TState>(IStore<TState> store);

    /// <summary>A store holding one state tree.</summary>
    public interface IStore<TState> : IObservable<TState>
    {
        /// <summary>Raised after each reduce.</summary>
        event Action StateChanged;

        IAction Dispatch(IAction action);

        TState GetState();
    }

    /// <summary>
    /// A store: actions pass the middlewares in order, the innermost dispatcher reduces and
    /// notifies under one lock (dispatches come from mDNS, HTTP and timer threads), so observers
    /// see the states in order and GetState in a handler returns the state being notified.
    /// </summary>
    public class Store<TState> : IStore<TState>
    {
        private readonly object _lock = new object();
        private readonly Reducer<TState> _reducer;
        private readonly Dispatcher _dispatcher;
        private readonly List<IObserver<TState>> _observers = new List<IObserver<TState>>();
        private TState _state;

        public Store(Reducer<TState> reducer, TState initialState, params Middleware<TState>[] middlewares)
        {
            _reducer = reducer;
            _state = initialState;
            Dispatcher dispatcher = InnerDispatch;
            foreach (var middleware in middlewares.Reverse())
            {
                dispatcher = middleware(this)(dispatcher);
            }

            _dispatcher = dispatcher;
        }

        public event Action? StateChanged;

        public IAction Dispatch(IAction action) => _dispatcher(action);

        public TState GetState()
        {
            lock (_lock)
            {
                return _state;
            }
        }

        /// <summary>
        /// Does not send the current state at once: view models subscribe in their constructors
        /// before their own fields are ready and read the current state themselves afterwards.
        /// </summary>
        public IDisposable Subscribe(IObserver<TState> observer)
        {
            lock (_lock)
            {
                _observers.Add(observer);
            }

            return new Unsubscriber(() =>
            {
                lock (_lock)
                {
                    _observers.Remove(observer);
                }
            });
        }

        private IAction InnerDispatch(IAction action)
        {
            lock (_lock)
            {
                _state = _reducer(_state, action);
                var state = _state;
                StateChanged?.Invoke();
                foreach (var observer in _observers.ToArray())
                {
                    observer.OnNext(state);
                }
            }

            return action;
        }

        private sealed class Unsubscriber : IDisposable
        {
            private Action? _dispose;

            public Unsubscriber(Action dispose) => _dispose = dispose;

            public void Dispose()
            {
                _dispose?.Invoke();
                _dispose = null;
            }
        }
    }
}
