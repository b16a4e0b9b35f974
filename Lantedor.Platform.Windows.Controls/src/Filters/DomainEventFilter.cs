namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// The event filter the search offers under the name "DomainEvent": an event tree whose checked
    /// event types become the criteria, as in <see cref="EventFilter"/>.
    /// </summary>
    public class DomainEventFilter : EventFilter
    {
    }
}
