/*
 * Settings section loaded from the GeneralSettings section through GlobalConfigurationManager and
 * shared through Default; the private constructor keeps outside code from creating its own
 * instances.
 */
using Lantedor.Configuration;

namespace Lantedor.Synergis.Windows.Data.Configurations
{
    [ConfigurationClass(DefaultName = "unitEnrollment")]
    public class UnitEnrollmentConfiguration
    {
        /// <summary>
        /// Gets the default configuration section.
        /// </summary>
        public static UnitEnrollmentConfiguration Default { get; private set; }

        [ConfigurationProperty(Name = "enabledInSecurityDesk", DefaultValue = false)]
        public bool IsEnabledInSecurityDesk{ get; set; }

        [ConfigurationProperty(Name = "autoDiscoveryInterval", DefaultValue = 86400000)]
        public int AutoDiscoveryInterval { get; set; }

        [ConfigurationProperty(Name = "extensionDiscoveryTimeout", DefaultValue = 30000)]
        public int ExtensionDiscoveryTimeout { get; set; }
                
        /// <summary>
        /// Runs once, on first use of the type, so Default is loaded a single time per application
        /// domain; an exception here resurfaces as a TypeInitializationException on every later
        /// access.
        /// </summary>
        static UnitEnrollmentConfiguration()
        {
            Default = GlobalConfigurationManager.GetConfigurationSection<UnitEnrollmentConfiguration>(
                "GeneralSettings");

        }

        private UnitEnrollmentConfiguration()
        {
        }
    }
}
