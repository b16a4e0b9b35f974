using System;

namespace TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1
{
    using TelroTo.Modules.SystemReporting.Models;

    /// <summary>
    ///     This class defines the serializable model of the data collection log entry.
    ///     Note: The structure of this class shouldn't be changed. Otherwise, a breaking change will occur for the log file saved locally.
    /// </summary>
    [VersionedDataCollectionLogEntrySerializable(Version = 1)]
    public class DataCollectionLogEntry
    {
        /// <summary>
        ///     Gets or sets the timestamp of the data (e.g. the time that the data was collected).
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        ///     Gets or sets the location of the file.
        /// </summary>
        public Uri SourceFilePath { get; set; }

        /// <summary>
        ///     Gets or sets the reason the process was successful or not.
        /// </summary>
        public OperationResult OperationResult { get; set; }

        /// <summary>
        ///     Gets or sets the hash value of the source file path
        /// </summary>
        public string HashValue { get; set; }
    }
}
