// Stand-in for the host platform's event type of an event-to-action source.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior
{
    public class ActionEventType
    {
        public EventType EventType { get; set; }
    }
}
