using System;

namespace org.belraro.engine.ui.uicompat
{
    /// <summary>
    /// Names an event and the type that owns it; an Event built from a definition equals it.
    /// </summary>
    public class EventDefinition : IEquatable<EventDefinition>
    {
        public string Name { get; private set; }

        public Type OwnerType { get; private set; }

        public EventDefinition(string name, Type ownerType)
        {
            Name = name;
            OwnerType = ownerType;
        }

        public bool Equals(EventDefinition other)
        {
            return other != null && Name == other.Name && OwnerType == other.OwnerType;
        }
    }
}
