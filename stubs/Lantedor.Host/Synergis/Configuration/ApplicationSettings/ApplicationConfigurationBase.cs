// Stand-in for the host platform's configuration of the running application. This tree sets none: the current configuration is the one an application set, else none.

namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public abstract class ApplicationConfigurationBase
    {
        private static ApplicationConfigurationBase s_current;

        /// <summary>The configuration of the running application, or null when none was set.</summary>
        public static ApplicationConfigurationBase GetCurrentConfiguration() => s_current;

        /// <summary>Makes this the configuration of the running application.</summary>
        public static void SetCurrentConfiguration(ApplicationConfigurationBase configuration) => s_current = configuration;
    }
}
