// Stand-in for the host platform's kind of event filter configuration.
namespace Lantedor.Platform.EventFiltering
{
    public enum EventFilterConfigurationType
    {
        Simple,
    }
}
