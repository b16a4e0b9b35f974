// Stand-in for the host platform's custom event (one the user defines, told apart by its id).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events
{
    public class CustomEvent : Event
    {
        public CustomEvent(int customEventId) : base(EventType.Custom)
        {
            CustomEventId = customEventId;
        }

        public int CustomEventId { get; }
    }
}
