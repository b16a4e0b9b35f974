// Stand-in for the host platform's event received by the workspace, with its fields (Lantedor.Sentinel.Common.Interfaces.Services.EventBox).
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public class EventBox
    {
        public EventBox(Event @event, FieldsCollection fields)
        {
            Event = @event;
            Fields = fields ?? new FieldsCollection();
        }

        public Event Event { get; }

        public FieldsCollection Fields { get; }

        public FieldsCollection GetFields()
        {
            return Fields;
        }
    }
}
