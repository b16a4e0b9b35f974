// Stand-in for the host platform's base of an event filter's activation definition (specific, duration, coverage).
namespace Lantedor.Platform.EventFiltering
{
    public abstract class EventFilterActivationDefinition
    {
    }
}
