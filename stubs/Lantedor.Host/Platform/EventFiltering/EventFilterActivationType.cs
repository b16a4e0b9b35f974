// Stand-in for the host platform's kind of activation of an event filter configuration.
namespace Lantedor.Platform.EventFiltering
{
    public enum EventFilterActivationType
    {
        Specific,
        Duration,
        Schedule,
    }
}
