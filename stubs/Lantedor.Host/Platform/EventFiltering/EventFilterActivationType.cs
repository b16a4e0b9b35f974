// Stand-in for the host platform's way an event filter is turned on (Lantedor.Platform.EventFiltering.EventFilterActivationType).
namespace Lantedor.Platform.EventFiltering
{
    public enum EventFilterActivationType
    {
        Specific,
        Duration,
        Schedule,
    }
}
