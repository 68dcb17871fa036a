// Replacement for the composite application library's events (Microsoft.Practices.Composite and
// Microsoft.Practices.Composite.Presentation), which no registry here serves: the event
// aggregator, the event and the thread option that the calibrator uses. It needs WindowsBase
// alone, so it also loads where WPF does not run. On Windows the original assemblies can take
// its place.
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Presentation.Events;

namespace Microsoft.Practices.Composite.Events
{
    public class EventAggregator
    {
        private readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

        /// <summary>
        /// Hands out one event per type, made on first request.
        /// </summary>
        public TEventType GetEvent<TEventType>() where TEventType : new()
        {
            lock (events)
            {
                object existing;
                if (!events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }
}

namespace Microsoft.Practices.Composite.Presentation.Events
{
    public enum ThreadOption
    {
        /// <summary>
        /// The subscriber runs on the thread that publishes.
        /// </summary>
        PublisherThread,

        /// <summary>
        /// The subscriber runs through the dispatcher of the thread that subscribed.
        /// </summary>
        UIThread
    }

    public class CompositePresentationEvent<TPayload>
    {
        private readonly List<Tuple<Action<TPayload>, Dispatcher>> subscribers = new List<Tuple<Action<TPayload>, Dispatcher>>();

        public void Subscribe(Action<TPayload> action)
        {
            Subscribe(action, ThreadOption.PublisherThread);
        }

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            var dispatcher = threadOption == ThreadOption.UIThread ? Dispatcher.CurrentDispatcher : null;
            lock (subscribers)
            {
                subscribers.Add(Tuple.Create(action, dispatcher));
            }
        }

        /// <summary>
        /// Calls every subscriber in the order they subscribed; a UIThread subscriber is queued
        /// on its dispatcher and runs when that thread's dispatcher does.
        /// </summary>
        public void Publish(TPayload payload)
        {
            Tuple<Action<TPayload>, Dispatcher>[] current;
            lock (subscribers)
            {
                current = subscribers.ToArray();
            }

            foreach (var subscriber in current)
            {
                if (subscriber.Item2 == null)
                {
                    subscriber.Item1(payload);
                }
                else
                {
                    subscriber.Item2.BeginInvoke(subscriber.Item1, payload);
                }
            }
        }
    }
}
