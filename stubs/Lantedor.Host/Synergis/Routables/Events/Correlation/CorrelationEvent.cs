// Stand-in for the host platform's event raised by the correlation engine (Lantedor.Synergis.Routables.Events.Correlation.CorrelationEvent).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events.Correlation
{
    public class CorrelationEvent : Event
    {
        public CorrelationEvent(EventType type)
            : base(type)
        {
        }
    }
}
