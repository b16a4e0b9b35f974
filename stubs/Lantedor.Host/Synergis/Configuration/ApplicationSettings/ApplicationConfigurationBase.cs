// Stand-in for the host platform's application configuration (Lantedor.Synergis.Configuration.ApplicationSettings):
// the configuration the running application set, built from its default values.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public abstract class ApplicationConfigurationBase
    {
        private static ApplicationConfigurationBase s_current;

        /// <summary>The running application's configuration, or null when it set none.</summary>
        public static ApplicationConfigurationBase GetCurrentConfiguration() => s_current;

        public static void SetCurrentConfiguration(ApplicationConfigurationBase configuration)
        {
            s_current = configuration;
        }
    }
}
