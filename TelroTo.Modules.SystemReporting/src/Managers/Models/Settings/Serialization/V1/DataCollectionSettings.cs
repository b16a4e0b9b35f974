namespace TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1
{
    /// <summary>
    ///     This class defines the serializable model of the settings of Data Collection.
    ///     Note: The structure of this class shouldn't be changed. Otherwise, a breaking change will occur for the config file saved locally.
    /// </summary>
    [VersionedDataCollectionSettingsSerializable(Version = 1)]
    public class DataCollectionSettings
    {
        /// <summary>
        ///     Gets or sets a value indicating whether to enable or disable data collection.
        /// </summary>
        public bool? EnableDataCollection { get; set; } = true;

        /// <summary>
        ///     Gets or sets the interval of the recurring job of the data collection
        /// </summary>
        public int? DataCollectionIntervalInMinutes { get; set; } = 1440;
    }
}
