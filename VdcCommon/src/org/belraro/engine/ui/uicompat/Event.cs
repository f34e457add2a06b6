/*
 * Holds listeners in registration order, each optionally paired with a context, and calls them all
 * on raise, setting Context to the current listener's context (or null) during each call. Equality
 * compares name and owner type, the same way against an Event or an EventDefinition.
 */
using System;
using System.Collections.Generic;

namespace org.belraro.engine.ui.uicompat
{
    public class Event : IEquatable<EventDefinition>, IEquatable<Event>
    {
        private readonly IList<IEventListener> listeners;

        private readonly IDictionary<IEventListener, object> contexts;

        public Type OwnerType { get; private set; }

        public string Name { get; private set; }

        public object Context { get; private set; }

        /// <summary>
        /// Creates no collections, so the listener methods need one of the other constructors.
        /// </summary>
        public Event()
        {
            // Default Constructor
        }

        public Event(string name, Type ownerType)
        {
            Name = name;
            OwnerType = ownerType;

            listeners = new List<IEventListener>();
            contexts = new Dictionary<IEventListener, object>();
        }

        public Event(EventDefinition definition)
            : this(definition.Name, definition.OwnerType)
        {
        }

        public void addListener(IEventListener listener)
        {
            listeners.Add(listener);
        }

        /// <summary>
        /// A second context for the same listener makes Dictionary.Add throw, after the listener
        /// was already appended to the list.
        /// </summary>
        public void addListener(IEventListener listener, object context)
        {
            listeners.Add(listener);
            contexts.Add(listener, context);
        }

        public void removeListener(IEventListener listener)
        {
            // List.Remove drops one occurrence, so a listener added twice stays registered once.
            listeners.Remove(listener);

            if (contexts.ContainsKey(listener))
                contexts.Remove(listener);
        }

        public void removeAll()
        {
            listeners.Clear();
            contexts.Clear();
        }

        public void raise(object sender, System.EventArgs e)
        {
            // Iterating a copy lets listeners add or remove listeners during raise; such changes
            // apply from the next raise.
            List<IEventListener> iterator = new List<IEventListener>();

            foreach (IEventListener l in listeners)
            {
                iterator.Add(l);
            }

            foreach (IEventListener listener in iterator)
            {
                Context = contexts.ContainsKey(listener) ? contexts[listener] : null;
                listener.eventRaised(this, sender, e);
            }
        }

        public bool Equals(Event other)
        {
            return other != null && Name == other.Name && OwnerType == other.OwnerType;
        }

        public bool Equals(EventDefinition other)
        {
            return other != null && Name == other.Name && OwnerType == other.OwnerType;
        }
    }
}
