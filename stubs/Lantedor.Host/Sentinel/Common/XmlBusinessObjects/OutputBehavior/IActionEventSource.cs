// Stand-in for the host platform's source of an event-to-action: the event type that triggers the action.
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior
{
    public interface IActionEventSource
    {
        ActionEventType EventType { get; }
    }
}
