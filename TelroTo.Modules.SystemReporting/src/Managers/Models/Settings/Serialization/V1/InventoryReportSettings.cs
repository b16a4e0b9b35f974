namespace TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1
{
    /// <summary>
    ///     This class defines the serializable model of the settings for the inventory report.
    ///     Note: The structure of this class shouldn't be changed. Otherwise, a breaking change will occur for the settings file saved locally.
    /// </summary>
    [VersionedInventoryReportSettingsSerializable(Version = 1)]
    public class InventoryReportSettings
    {
        /// <summary>
        ///   Gets or sets the minimum time in minutes in which the inventory report will be generated after the TelroTo starts.
        /// </summary>
        public int? MinScheduleSendReportTimeout { get; set; }

        /// <summary>
        ///   Gets or sets the maximum time in minutes in which the inventory report will be generated after the TelroTo starts.
        /// </summary>
        public int? MaxScheduleSendReportTimeout { get; set; }
        
        /// <summary>
        ///     Gets or sets the time in minutes how soon the inventory report will be sent once the actual generation process has started.
        /// </summary>
        public int? SendReportThrottlerTimeout { get; set; }
        
        /// <summary>
        ///     Gets or sets the time in minutes that the send inventory report job will wait before performing any significant action.
        /// </summary>
        /// <remarks>
        ///     The reason that there're more than one send report job that might occur around the same time e.g. when the GUS launches.
        /// </remarks>
        public int? SendReportThrottlerTimeBeforeAction { get; set; }
    }
}
