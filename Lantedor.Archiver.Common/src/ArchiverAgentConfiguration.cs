/*
 * Holds the archiving agent's settings as properties bound through the Lantedor configuration
 * attributes, each declaring a default value and whether it is required. One shared instance is
 * loaded in the static constructor from the "Archiver" section and exposed through Default. Most
 * members are plain bound values grouped by feature. A few are computed instead: CachePath falls
 * back to a folder under the application's startup path, UnitControlCachePath and the two TimeSpan
 * helpers derive from other properties, and Dump lets an environment variable override the
 * configured DumpValue.
 */
using System;
using System.IO;
using Lantedor.Configuration;

namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// Stores the configuration of the archiving agent.
    /// </summary>
    [ConfigurationClass(DefaultName = "ArchiverAgent")]
    public class ArchiverAgentConfiguration
    {
        /// <summary>
        /// Gets the default configuration of the archiving agent.
        /// </summary>
        public static ArchiverAgentConfiguration Default { get; private set; }

        #region Static Constructor

        /// <summary>
        /// Runs once, before the type is first used, so all code reading Default shares one
        /// instance fetched from the "Archiver" section rather than reading the configuration
        /// again.
        /// </summary>
        static ArchiverAgentConfiguration()
        {
            //Initiates a section in agent.config that contains all parameters of the archiving agent.
            Default = GlobalConfigurationManager.GetConfigurationSection<ArchiverAgentConfiguration>("Archiver");
        }

        #endregion Static Constructor

        #region Archiver Waiting Connection

        [ConfigurationProperty(DefaultValue = 10000, IsRequired = true)]
        public int ArchiverDisposeTimeout { get; set; }

        #endregion Archiver Waiting Connection

        #region Archiver Log Parameters

        /// <summary>
        /// Verbatim string, so the backslashes are literal and the default path ends with a
        /// separator.
        /// </summary>
        [ConfigurationProperty(DefaultValue = @"C:\ArchiverLogs\", IsRequired = true)]
        public string ArchiverLogPath { get; set; }

        /// <summary>
        /// The constant expression 120 * 1000 keeps the factor of 120 visible; the value stored is
        /// 120000.
        /// </summary>
        [ConfigurationProperty(DefaultValue = 120 * 1000, IsRequired = true)]
        public int ArchiverStatisticsQueryTimeout { get; set; }

        /// <summary>
        /// The L suffix makes the default a long to match the property type. The default of 1024 is
        /// twice BackupDiskMinimumFreeSpace's 512, the same pair used by DeletionThreshold and
        /// DeletionThresholdMinimum further down.
        /// </summary>
        [ConfigurationProperty(DefaultValue = 1024L, IsRequired = true)]
        public long BackupFileDeletionThreshold { get; set; }

        [ConfigurationProperty(DefaultValue = 512L, IsRequired = true)]
        public long BackupDiskMinimumFreeSpace { get; set; }

        [ConfigurationProperty(DefaultValue = false, IsRequired = true)]
        public bool BackupCacheUpdate { get; set; }

        /// <summary>
        /// TimeSpan default given as text in hh:mm:ss form, which is twelve hours.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "12:00:00", IsRequired = true)]
        public TimeSpan BackupCacheUpdateTimeout { get; set; }

        #endregion Archiver Log Parameters

        #region Cache

        [ConfigurationProperty(DefaultValue = false, IsRequired = true)]
        public bool BrutalKillProcess { get; set; }

        /// <summary>
        /// Starts empty so that the first read of CachePath computes the default location.
        /// </summary>
        private string m_cachePath = string.Empty;

        /// <summary>
        /// Has no default value in its attribute; the getter supplies the fallback itself.
        /// </summary>
        [ConfigurationProperty]
        public string CachePath
        {
            get
            {
                // Null and empty both trigger the fallback, so setting CachePath to either makes
                // the next read return the default path again.
                if (string.IsNullOrEmpty(m_cachePath))
                {
                    //If the cache ConfigurationParameter is not specified, use the default one
                    m_cachePath = Path.Combine(System.Windows.Forms.Application.StartupPath, "Archiver", "Cache");
                }

                return m_cachePath;
            }
            set { m_cachePath = value; }
        }

        /// <summary>
        /// Recomputed on each read from CachePath, so it follows both a configured path and the
        /// startup-path fallback, for example D:\App\Archiver\Cache\UnitControl.
        /// </summary>
        public string UnitControlCachePath => Path.Combine(CachePath, "UnitControl");

        [ConfigurationProperty(DefaultValue = 5000, IsRequired = true)]
        public int ConnectToArchivingAuthorizationAgentFrequency { get; set; }

        #endregion Cache

        #region Dump

        /// <summary>
        /// Bound under the key "Dump", so the configured value lands here and the read-only Dump
        /// property below can apply the environment override on top of it.
        /// </summary>
        [ConfigurationProperty(DefaultValue = false, Name = "Dump", IsRequired = true)]
        public bool DumpValue { get; set; }

        /// <summary>
        /// Not bound to configuration; read this rather than DumpValue so that the
        /// ArchiverAgentDump environment variable is honoured.
        /// </summary>
        public bool Dump
        {
            get
            {
                // Read on every access, so a change to the variable in the process environment
                // takes effect without reloading the configuration.
                var result = Environment.GetEnvironmentVariable("ArchiverAgentDump");
                // Case-insensitive comparison, so "YES", "1" or "True" all force true.
                if (string.Compare(result, "yes", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    string.Compare(result, "1", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    string.Compare(result, "true", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return true;
                // Likewise "no", "0" or "False" force false, whatever the configuration holds.
                if (string.Compare(result, "no", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    string.Compare(result, "0", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    string.Compare(result, "false", StringComparison.InvariantCultureIgnoreCase) == 0)
                    return false;
                // An unset variable (null) or an unrecognised value such as "maybe" matches none
                // of the six strings and falls back to the configured DumpValue.
                return DumpValue;
            }
        }

        [ConfigurationProperty(DefaultValue = 1000, IsRequired = true)]
        public int DumpMinFreeSpace { get; set; }

        /// <summary>
        /// The %PROGRAMDATA% token is stored as written; nothing in this class expands it.
        /// </summary>
        [ConfigurationProperty(DefaultValue = @"%PROGRAMDATA%\Lantedor\Dumps\", IsRequired = true)]
        public string DumpPath { get; set; }

        #endregion Dump

        #region Log

        [ConfigurationProperty(DefaultValue = 90, IsRequired = true)]
        public int LogDaysToKeep { get; set; }

        [ConfigurationProperty(DefaultValue = 15000, IsRequired = true)]
        public int LogMaxLine { get; set; }

        /// <summary>
        /// The two log prefixes differ, "_ARC_" here and "_UC_" below, which keeps archiver and
        /// unit-control log names apart.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "_ARC_", IsRequired = true)]
        public string LogPrefix { get; set; }

        [ConfigurationProperty(DefaultValue = "_UC_", IsRequired = true)]
        public string UnitControlLogPrefix { get; set; }

        [ConfigurationProperty(DefaultValue = true, IsRequired = true)]
        public bool LogWriteLogFile { get; set; }

        /// <summary>
        /// The u suffix makes the default a uint to match the property type.
        /// </summary>
        [ConfigurationProperty(DefaultValue = 100u, IsRequired = true)]
        public uint LogMinimumDiskSpaceInMb { get; set; }

        #endregion Log

        #region Retention

        [ConfigurationProperty(DefaultValue = 120, IsRequired = true)]
        public int MaxAllowedExcessRetentionHours { get; set; }

        [ConfigurationProperty(DefaultValue = 24, IsRequired = true)]
        public int HoursBeforeExcessRetentionHoursAreAccepted { get; set; }

        [ConfigurationProperty(DefaultValue = 1000, IsRequired = true)]
        public int RetentionDeleteFilesPerSourceBatchSize { get; set; }

        [ConfigurationProperty(DefaultValue = false, IsRequired = true)]
        public bool IncludeProtectedVideoInRetentionPeriod { get; set; }

        #endregion Retention

        #region Security

        [ConfigurationProperty(DefaultValue = 5000, IsRequired = true)]
        public int StreamProviderRetryInitializationTimer { get; set; }

        #endregion Security

        #region Thread

        [ConfigurationProperty(DefaultValue = 60000, IsRequired = true)]
        public int ThreadTimeout { get; set; }

        #endregion Thread

        #region VolumeManagement

        [ConfigurationProperty(DefaultValue = 1024L, IsRequired = true)]
        public long DeletionThreshold { get; set; }

        [ConfigurationProperty(DefaultValue = 512L, IsRequired = true)]
        public long DeletionThresholdMinimum { get; set; }

        #endregion VolumeManagement

        #region Replication and protection

        /// <summary>
        /// Read as minutes, as the name states, 1440 is 24 hours;
        /// UnusedSourceDisconnectionDelayInMinutes uses the same default.
        /// </summary>
        [ConfigurationProperty(DefaultValue = 1440, IsRequired = true)]
        public int VideoUnprotectionDelayInMinute { get; set; }

        #endregion Replication and protection

        #region Playback

        /// <summary>
        /// Stored as plain text; nothing here limits which values are accepted.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "HighRes", IsRequired = true)]
        public string BackwardUnitPlaybackStreamUsage { get; set; }

        #endregion Playback

        #region Archive File Settings

        /// <summary>
        /// Video and audio chunk sizes default to 5, metadata and encryption to 1, and each chunk
        /// size is paired with a padding flag that defaults to false.
        /// </summary>
        [ConfigurationProperty(DefaultValue = 5, IsRequired = true)]
        public int ArchiveFileVideoChunkSize { get; set; }

        [ConfigurationProperty(DefaultValue = false, IsRequired = true)]
        public bool ArchiveFileVideoPaddingEnabled { get; set; }

        [ConfigurationProperty(DefaultValue = 5, IsRequired = true)]
        public int ArchiveFileAudioChunkSize { get; set; }

        [ConfigurationProperty(DefaultValue = false, IsRequired = true)]
        public bool ArchiveFileAudioPaddingEnabled { get; set; }

        [ConfigurationProperty(DefaultValue = 1, IsRequired = true)]
        public int ArchiveFileMetadataChunkSize { get; set; }

        [ConfigurationProperty(DefaultValue = false, IsRequired = true)]
        public bool ArchiveFileMetadataPaddingEnabled { get; set; }

        [ConfigurationProperty(DefaultValue = 1, IsRequired = true)]
        public int ArchiveFileEncryptionChunkSize { get; set; }

        [ConfigurationProperty(DefaultValue = false, IsRequired = true)]
        public bool ArchiveFileEncryptionPaddingEnabled { get; set; }

        #endregion Archive File Settings

        #region Problem

        [ConfigurationProperty(DefaultValue = false, IsRequired = true)]
        public bool TriggerRecordingProblemOnTransmissionLost { get; set; }

        [ConfigurationProperty(DefaultValue = 4, IsRequired = true)]
        public int PlaybackQueryMaximumConcurrency { get; set; }

        [ConfigurationProperty(DefaultValue = 300, IsRequired = true)]
        public int PlaybackQueryQueueTimeoutInSeconds { get; set; }

        /// <summary>
        /// Converts the configured seconds on each read, so the default of 300 gives a TimeSpan of
        /// five minutes.
        /// </summary>
        public TimeSpan PlaybackQueryQueueTimeout => TimeSpan.FromSeconds(PlaybackQueryQueueTimeoutInSeconds);

        [ConfigurationProperty(DefaultValue = 45, IsRequired = true)]
        public int ProcessInstanceDuplicateCheckDelayInSeconds { get; set; }

        /// <summary>
        /// Converts AvailabilityTimeoutInSeconds on each read; the default of 30 gives a 30-second
        /// TimeSpan.
        /// </summary>
        public TimeSpan AvailabilityTimeout => TimeSpan.FromSeconds(AvailabilityTimeoutInSeconds);

        [ConfigurationProperty(DefaultValue = 30, IsRequired = true)]
        //Maximum time to wait for the source to be ready
        public int AvailabilityTimeoutInSeconds { get; set; }

        #endregion Problem

        #region Archiving

        [ConfigurationProperty(DefaultValue = 10, IsRequired = true)]
        public int NbArchivingThread { get; set; }

        [ConfigurationProperty(DefaultValue = 5, IsRequired = true)]
        public int DeleteUnusedBufferTimerInMin { get; set; }

        /// <summary>
        /// Marked as not required, unlike most settings in this class.
        /// </summary>
        [ConfigurationProperty(DefaultValue = 0, IsRequired = false)]
        public int WaitForAttachDelayInSeconds { get; set; }

        #endregion Archiving

        #region Statistics

        /// <summary>
        /// The three event query settings all default to an empty string.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "", IsRequired = true)]
        public string EventQueryThatNeedsValue { get; set; }

        [ConfigurationProperty(DefaultValue = "", IsRequired = true)]
        public string EventQueryThatNeedsNotes { get; set; }

        [ConfigurationProperty(DefaultValue = "", IsRequired = true)]
        public string EventQueryThatNeedsXmlData { get; set; }

        #endregion Statistics

        #region Preroll

        /// <summary>
        /// The default is written as the string "300" although the property is an int; many of the
        /// later settings, ints, bools and TimeSpans alike, also give their defaults as strings.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "300", IsRequired = true)]
        public int PreeventBufferMaxHiddenFrameCount { get; set; }

        [ConfigurationProperty(DefaultValue = "0", IsRequired = true)]
        public int PreeventBufferMaxGlobalSizeInBytes { get; set; }

        [ConfigurationProperty(DefaultValue = "0", IsRequired = true)]
        public int PreeventBufferMaxSizeInBytes { get; set; }

        /// <summary>
        /// With a default of 1440 minutes, an unused source is kept for a day.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "1440", IsRequired = true)]
        public int UnusedSourceDisconnectionDelayInMinutes { get; set; }

        #endregion Preroll

        #region Troubleshooting

        [ConfigurationProperty(DefaultValue = "false", IsRequired = true)]
        public bool IsEtwEnabled { get; set; }

        [ConfigurationProperty(DefaultValue = "false", IsRequired = true)]
        public bool IsDumpOnDroppedMessagesEnabled { get; set; }

        //The timer is raised every 'PacketLossRollingCounterPeriod'.
        //The time span for delta calculations will be 'PacketLossRollingCounterPeriod' for
        //every 'PacketLossRollingCounterPeriod'.
        [ConfigurationProperty(DefaultValue = "00:00:10.000", IsRequired = true)]
        public TimeSpan PacketLossRollingCounterPeriod { get; set; }

        /// <summary>
        /// Five minutes, in the same hh:mm:ss.fff form used by PacketLossRollingCounterPeriod.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "00:05:00.000", IsRequired = true)]
        public TimeSpan EventFloodingRaisePeriod { get; set; }

        /// <summary>
        /// Thirty minutes, six times the default EventFloodingRaisePeriod.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "00:30:00.000", IsRequired = true)]
        public TimeSpan EventFloodingExpiredCounterPeriod { get; set; }

        [ConfigurationProperty(DefaultValue = "5", IsRequired = true)]
        public int EventFloodingNbTopCameras { get; set; }

        /// <summary>
        /// Optional setting with a five-minute default.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "00:05:00.000", IsRequired = false)]
        public TimeSpan DatabaseDebuggerCommandTimeout { get; set; }

        #endregion Troubleshooting

        #region Query

        /// <summary>
        /// Given as the string "10000", like the other defaults in this part of the class.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "10000", IsRequired = true)]
        public int LimitDefaultBatchSizeToQueryFiles { get; set; }

        #endregion Query

        #region Recomposition

        [ConfigurationProperty(DefaultValue = "5", IsRequired = true)]
        public int RecompositionConcurrencyLimit { get; set; }

        /// <summary>
        /// Defaults to enabled, given as the string "true".
        /// </summary>
        [ConfigurationProperty(DefaultValue = "true", IsRequired = true)]
        public bool BlockRecompositionWithIndexFile { get; set; }

        #endregion Recomposition

        [ConfigurationProperty(DefaultValue = "false", IsRequired = false)]
        //Enables creation of the ArchiverQueueSize performance counter when hosted by a SynergisSilo. To collect data points from this counter, a counter archiving rule must also be in place.
        public bool EnablePerformanceCounterArchiverQueueSize { get; set; }

        /// <summary>
        /// Required, unlike the optional settings just before and after it.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "false", IsRequired = true)]
        public bool ForceReleaseMulticastAddressOnRemoveEntity { get; set; }

        /// <summary>
        /// Optional, with a one-minute default; it sits alongside
        /// EnablePerformanceCounterArchiverQueueSize, which is also optional.
        /// </summary>
        [ConfigurationProperty(DefaultValue = "00:01:00.000", IsRequired = false)]
        public TimeSpan PerformanceCounterArchiverQueueSizeAverageReads { get; set; }
    }
}
