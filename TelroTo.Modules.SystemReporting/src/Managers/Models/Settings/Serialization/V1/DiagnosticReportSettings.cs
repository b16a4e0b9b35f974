namespace TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1
{
    /// <summary>
    ///     This class defines the serializable model of the settings for the diagnostic report.
    ///     Note: The structure of this class shouldn't be changed. Otherwise, a breaking change will occur for the settings file saved locally.
    /// </summary>
    [VersionedDiagnosticReportSettingsSerializable(Version = 1)]
    public class DiagnosticReportSettings
    {
        /// <summary>
        ///   Gets or sets the minimum time in minutes in which the diagnostic report will be generated after the TelroTo starts.
        /// </summary>
        public int? MinScheduleSendReportTimeout { get; set; }

        /// <summary>
        ///   Gets or sets the maximum time in minutes in which the diagnostic report will be generated after the TelroTo starts.
        /// </summary>
        public int? MaxScheduleSendReportTimeout { get; set; }
    }
}
