// Stand-in for the host platform's configuration of the Security Desk client, with its default values.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public abstract class SecurityDeskConfigBase : UiApplicationConfigurationBase
    {
        public HealthMonitoringModulesSettings HealthMonitoringModules { get; } = new HealthMonitoringModulesSettings();

        public class HealthMonitoringModulesSettings
        {
            public bool EnableHealthMonitoringDashboard { get; set; }
        }
    }
}
