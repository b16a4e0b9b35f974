// Stand-in for the host platform's health status provider (a source of health events that a health monitoring session publishes).
namespace Lantedor.HealthMonitoring.Providers
{
    public interface IHealthStatusProvider
    {
    }
}
