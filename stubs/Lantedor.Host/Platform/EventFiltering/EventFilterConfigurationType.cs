// Stand-in for the host platform's kind of event filter configuration (Lantedor.Platform.EventFiltering.EventFilterConfigurationType).
namespace Lantedor.Platform.EventFiltering
{
    public enum EventFilterConfigurationType
    {
        Simple,
    }
}
