// Replacement for Prism 8 (not served here): only the members this project calls, written from its
// callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    /// <summary>Identifies one subscription.</summary>
    public class SubscriptionToken
    {
    }

    /// <summary>Base of the events the aggregator holds.</summary>
    public abstract class EventBase
    {
    }

    /// <summary>An event with a payload, delivered on the publisher's thread.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Action<TPayload>>> _subscriptions = new();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            var token = new SubscriptionToken();
            lock (_subscriptions)
            {
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Action<TPayload>>(token, action));
            }

            return token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Key == token);
            }
        }

        /// <summary>Ends the subscriptions of this handler (delegates compare by target and method).</summary>
        public void Unsubscribe(Action<TPayload> action)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Value == action);
            }
        }

        public void Publish(TPayload payload)
        {
            KeyValuePair<SubscriptionToken, Action<TPayload>>[] subscriptions;
            lock (_subscriptions)
            {
                subscriptions = _subscriptions.ToArray();
            }

            foreach (var subscription in subscriptions)
            {
                subscription.Value(payload);
            }
        }
    }

    /// <summary>Hands out one instance of each event type.</summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>()
            where TEventType : EventBase, new();
    }

    /// <summary>The application's event aggregator.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new();

        public TEventType GetEvent<TEventType>()
            where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    _events.Add(typeof(TEventType), existing);
                }

                return (TEventType)existing;
            }
        }
    }
}
