// Stand-in for the host's routable event: its type; subclasses declare the fields rules can filter on.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events
{
    public class Event
    {
        public Event(EventType type)
        {
            Type = type;
        }

        public EventType Type { get; }

        /// <summary>True for an event that carries a location (rules can test its region).</summary>
        public virtual bool IsGeographic => false;
    }
}
