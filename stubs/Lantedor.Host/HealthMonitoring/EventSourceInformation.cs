// Stand-in for the host platform's event source information (what a health monitoring cache is created for).
namespace Lantedor.HealthMonitoring
{
    public class EventSourceInformation
    {
    }
}
