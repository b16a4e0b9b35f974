using System.Configuration;
using System.Xml.Serialization;
using Lantedor.Configuration;


namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Configuration section for AutoVu reporting.
    /// </summary>
    [ConfigurationClass(DefaultName = "autoVuReportingConfiguration")]
    public class AutoVuReportingConfiguration
    {
        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>The settings.</value>
        public static AutoVuReportingConfiguration Settings { get; }

        /// <summary>
        /// Read once per process from the executable's configuration. Later changes to the file are
        /// not seen.
        /// </summary>
        static AutoVuReportingConfiguration()
        {
            Settings = GlobalConfigurationManager.Instance.GetExeConfigurationSection<AutoVuReportingConfiguration>();
        }
    }
}
