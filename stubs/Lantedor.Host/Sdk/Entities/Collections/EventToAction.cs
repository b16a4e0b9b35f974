// Stand-in for the SDK's event-to-action link.
namespace Lantedor.Sdk.Entities.Collections
{
    public class EventToAction
    {
        public EventType EventType { get; set; }
        public string Action { get; set; }
    }
}
