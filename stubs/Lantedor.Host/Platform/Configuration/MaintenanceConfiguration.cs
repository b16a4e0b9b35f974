// Stand-in for the host platform's maintenance mode settings, with their default values.
namespace Lantedor.Platform.Configuration
{
    public class MaintenanceConfiguration
    {
        public static MaintenanceConfiguration Current { get; } = new MaintenanceConfiguration();

        /// <summary>Whether a reason is asked for when maintenance mode is turned on.</summary>
        public bool EnableReasons { get; set; }
    }
}
