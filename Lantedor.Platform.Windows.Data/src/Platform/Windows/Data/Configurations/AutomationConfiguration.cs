using Lantedor.Configuration;

namespace Lantedor.Platform.Windows.Data.Configurations
{
    /// <summary>
    /// Contains all the logic to load and save and hold the automation config
    /// </summary>
    [ConfigurationClass(DefaultName = "automation")]
    public sealed class AutomationConfiguration
    {
        /// <summary>
        /// The section is read once when the type is first used, so later edits are not seen
        /// through Default.
        /// </summary>
        static AutomationConfiguration()
        {
            Default = GlobalConfigurationManager.GetConfigurationSection<AutomationConfiguration>("GeneralSettings");
        }

        /// <summary>
        /// Gets the default config.
        /// </summary>
        public static AutomationConfiguration Default { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable database queries].
        /// </summary>
        [ConfigurationProperty(Name = "enableDatabaseQueries", DefaultValue = false)]
        public bool EnableDatabaseQueries { get; set; }

        /// <summary>
        /// Gets or sets the max conversion of actions.
        /// </summary>
        [ConfigurationProperty(Name = "maxActionsConversion", DefaultValue = 0)]
        public int MaxActionsConversion { get; set; }

        /// <summary>
        /// Gets or sets the max conversion of scheduled tasks.
        /// </summary>
        [ConfigurationProperty(Name = "maxScheduledTasksConversion", DefaultValue = 0)]
        public int MaxScheduledTasksConversion { get; set; }

        /// <summary>
        /// Indicates if our context must hide Actions in Activity centre
        /// </summary>
        [ConfigurationProperty(Name = "hideActionsWhenPossible", DefaultValue = false)]
        public bool HideActionsWhenPossible { get; set; }

        /// <summary>
        /// Indicates if our context must hide Scheduled Task in Activity centre
        /// </summary>
        [ConfigurationProperty(Name = "hideScheduledTaskWhenPossible", DefaultValue = false)]
        public bool HideScheduledTaskWhenPossible { get; set; }

        /// <summary>
        /// The private constructor leaves construction to the configuration manager and Default.
        /// </summary>
        private AutomationConfiguration() { }
    }
}
