using Lantedor.Configuration;

namespace Lantedor.Archiver.Common
{
    [ConfigurationClass(DefaultName = "remoteSiteArchiver")]
    public class RemoteSiteArchiverConfigurationSection
    {
        /// <summary>
        /// Read once when the type is first used; later configuration changes are not picked up
        /// through Default.
        /// </summary>
        public static RemoteSiteArchiverConfigurationSection Default { get; } = GlobalConfigurationManager.GetConfigurationSection<RemoteSiteArchiverConfigurationSection>("GeneralSettings");

        /// <summary>
        /// Gets or sets a value indicating whether to allow creation of remote sites.
        /// </summary>
        [ConfigurationProperty(Name = "allowCreation", DefaultValue = false)]
        public bool AllowCreation { get; set; }
    }
}
