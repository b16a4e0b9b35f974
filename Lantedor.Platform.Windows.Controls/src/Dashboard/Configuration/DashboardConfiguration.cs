namespace Lantedor.Platform.Windows.Controls.Dashboard.Configuration
{
    using Lantedor.Configuration;

    /// <summary>
    /// The dashboards' settings in the application's configuration file.
    /// </summary>
    [ConfigurationClass(DefaultName = "dashboard")]
    public class DashboardConfiguration
    {
        /// <summary>
        /// Whether dashboard tiles may refresh every few seconds (seconds are offered as refresh unit).
        /// </summary>
        [ConfigurationProperty(Name = "enableSecondsRefreshInterval", DefaultValue = false)]
        public bool EnableSecondsRefreshInterval { get; set; }
    }
}
