namespace TelroTo.Modules.SystemReporting.Constants
{
    /// <summary>
    ///     Defines the settings related to the system reporting module
    /// </summary>
    public class SystemReportingModuleSettings
    {
        /// <summary>
        ///     The inventory report file name.
        /// </summary>
        public class InventoryReport
        {
            /// <summary>
            /// Each of these names is duplicated in the SettingsFileName override of its manager,
            /// so a rename must change both places.
            /// </summary>
            public const string FileName = "InventoryReportSettings.xml";
        }

        /// <summary>
        ///     The diagnostic report file name.
        /// </summary>
        public class DiagnosticReport
        {
            public const string FileName = "DiagnosticReportSettings.xml";
        }
     
        /// <summary>
        ///     The machine report file name.
        /// </summary>
        public class MachineReport
        {
            public const string FileName = "MachineReportSettings.xml";
        }

        /// <summary>
        ///     The data collection settings file name.
        /// </summary>
        public class DataCollection
        {
            public const string SettingsFileName = "DataCollectionSettings.xml";
            /// <summary>
            /// Same name as DataCollectionJournalManager.JournalName; the two must stay equal.
            /// </summary>
            public const string JournalFileName = "data_collection_history.json";
        }

        /// <summary>
        ///     The archiver stats report file name.
        /// </summary>
        public class ArchiverStatsReport
        {
            public const string FileName = "ArchiverStatsReportSettings.xml";
        }
    }
}
