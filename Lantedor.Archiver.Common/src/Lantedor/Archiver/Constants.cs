/*
 * Holds the shared string names the archiver uses: service and process identifiers, settings file
 * names, advanced-setting keys, default database names and health-monitoring item texts. Several
 * of the health-monitoring texts are composite format strings. It also exposes three byte arrays
 * through static properties. On first read, each property fills its backing field by calling
 * GetKey, which copies a stored array and XORs every byte with FileOffsetCheck. Later reads return
 * that same cached array without computing it again.
 */
using System;
namespace Lantedor.Archiver
{
  public static class Constants
  {
    #region Area: AgentDomainPrefix

    /// <summary>
    /// Prefix text; the code here does not join it to anything, so the rest of each name comes from
    /// the caller.
    /// </summary>
    public const string AgentDomainPrefix = "ArchiverAgent_";
    #endregion
    #region Area: AgentServiceId

    public const string AgentServiceId = "Agent";
    #endregion
    #region Area: ArchiverAgentProcessName

    public const string ArchiverAgentProcessName = "LantedorArchiverAgent";
    #endregion
    #region Area: ArchiverAgentSettingsOmnicastArchiverConfig

    public const string ArchiverAgentSettingsOmnicastArchiverConfig =
      "OmnicastArchiverConfig";
    #endregion
    #region Area: ArchiverServiceId

    public const string ArchiverServiceId = "Archiver";
    #endregion
    #region Area: ArchiverSettingsFileName

    public const string ArchiverSettingsFileName = "Archiver";
    #endregion
    #region Area: ArchivingAuthorizationAgentId

    /// <summary>
    /// These four names share the same root, ArchivingAuthorization; only the prefix constant holds
    /// the bare root.
    /// </summary>
    public const string ArchivingAuthorizationAgentId =
      "ArchivingAuthorizationAgent";

    public const string ArchivingAuthorizationDomainId =
      "ArchivingAuthorizationDomain";

    public const string ArchivingAuthorizationPrefix = "ArchivingAuthorization";

    public const string ArchivingAuthorizationProcessName =
      "LantedorArchivingAuthorization";
    #endregion
    #region Area: AvailabilityMonitorServiceId

    public const string AvailabilityMonitorServiceId = "AvailabilityMonitor";
    #endregion
    #region Area: DatabaseName

    /// <summary>
    /// The primary and failover defaults differ, so the two roles do not fall back to the same
    /// database name.
    /// </summary>
    public const string DefaultDatabaseName = "Archiver";
    public const string DefaultFailoverDatabaseName = "FailoverArchiver";
    #endregion
    #region Area: SpecialPurposeFolders

    /// <summary>
    ///   Special folder names(used for media and media indexes).
    /// </summary>
    public const string DefaultArchiverBackupFolder = "ArchiverBackupFolder";
    #endregion

    #region Health Monitoring
    public const string MobileRoleGuidKey = "MobileRoleGuid";
    /// <summary>
    /// This item and the other entries below that contain {0} or {1} are format strings, so any
    /// formatting call must supply at least as many arguments as the highest index plus one.
    /// </summary>
    public const string HealthMonitoringAAAStart = "ArchivingAuthorizationAgent start {0}";
    public const string HealthMonitoringAgentClock = "Agents clock synchronicity";
    /// <summary>
    /// Two format items, so formatting this text needs two arguments.
    /// </summary>
    public const string HealthMonitoringAgentDatabaseConnected = "Agent Database Connected {0} {1}";
    public const string HealthMonitoringAgentMediaRouter = "Agent media router {0} {1}";
    public const string HealthMonitoringAgentRtspPort = "Agent rtsp {0} {1}";
    public const string HealthMonitoringAgentstart = "Agent start {0} {1}";
    public const string HealthMonitorinUnitControlStart = "UnitControl start {0} {1}";
    public const string HealthMonitoringArchiverNoWrite = "Archiver NoWrite";
    public const string HealthMonitoringArchiverRole = "Archiver role";
    public const string HealthMonitoringArchiverRunning = "Archiver running {0}";
    public const string HealthMonitoringArchivingQueueFull = "Archiving Queue Full";
    public const string HealthMonitoringCouldNotConnectToCloudStorageWarning = "Archiver could not connect to cloud storage";
    /// <summary>
    /// Four format items, {0} to {3}, so a formatting call needs four arguments.
    /// </summary>
    public const string HealthMonitoringCantOpenPort = "{0}_UniqueExt{1}_Ext{2}_CantOpenPort{3}";
    public const string HealthMonitoringDefaultAgentCreation = "Default agent creation";
    public const string HealthMonitoringDiskGroupConflicts = "DiskGroup Conflicts";
    public const string HealthMonitoringInvalidDatabaseOwner = "Invalid Database Owner";
    public const string HealthMonitoringLicenseError = "License Error";
    public const string HealthMonitoringMediaRouterPresence = "Media router presence";
    public const string HealthMonitoringRecordingCameraCountWarning = "Recording Camera Count Warning";
    public const string HealthMonitoringRestrictedDisabledCamerasWarning = "Restricted Disabled Cameras Warning";
    public const string HealthMonitoringScheduleConflict = "Schedule conflict";
    public const string HealthMonitoringTotalCameraCountWarning = "Total Camera Count Warning";
    public const string HealthMonitoringExpiredEncryptionCertificateWarning = "Expired encryption certificate Warning";
    public const string HealthMonitoringEncryptionCertificateExpiringSoonWarning = "Encryption certificate expiring soon Warning";
    public const string HealthMonitoringWrongVersion = "Wrong Version";
    public const string HealthMonitoringArchiveTransferNotEnoughSpace = "Archive transfer NotEnoughSpace {0}";
    public const string HealthMonitoringArchiveTransferNoPathAvailable = "Archive transfer NoPathAvailable  {0}";
    public const string HealthMonitoringBackupFolderIsSameThanDiskGroup = "BackupFolderIsSameThanDiskGroup";
    public const string HealthMonitoringCameraInvalidEncryptionConfig = "CameraInvalidEncryptionConfig";
    public const string HealthMonitoringSqlNativeClientNotInstalled = "SqlNativeClientNotInstalled {0}";
    public const string HealthMonitoringArchiverAgentConnectedToUnitControl = "ArchiverAgentConnectedToUnitControl arc{0}";
    public const string HealthMonitoringCamerasMissingStreamGroup = "Cameras Missing StreamGroup";
    #endregion
    #region Area: OverlayAgentServiceId

    public const string OverlayAgentServiceId = "OverlayAgent";
    #endregion
    #region Area: PtzAgentServiceId

    public const string PtzAgentServiceId = "PTZ";
    #endregion
    #region Area: QueryableServiceId

    public const string QueryableServiceId = "Queryable";
    #endregion
    #region Area: UnitControlServiceId

    public const string UnitControlServiceId = "UnitControl";
    #endregion

    #region Area: RoleProcessName

    public const string RoleProcessName = "LantedorArchiver";
    #endregion

    #region Area: AdvancedSettingRefuseBasicAuthentication

    public const string AdvancedSettingRefuseBasicAuthentication = "RefuseBasicAuthentication";
    #endregion
    #region Area: VideoFileImporterServiceId

    public const string VideoFileImporterServiceId = "VideoFileImporter";
    #endregion

    #region Area: Advanced Setting
    public const string AdvancedSettingLoadingStrategy = "ArchiverAgentLoadingStrategy";
    public const string AdvancedSettingCloseWithReadOnly = "CloseWithReadOnly";
    public const string AdvancedSettingRestartArchiverOnUnitConnectionError = "RestartArchiverOnConnectionError";
    #endregion

    #region Area: ThumbnailGenerationPrefix

    public const string ThumbnailGenerationPrefix = "ThumbnailGeneration";
    #endregion
    #region Area: ThumbnailGenerationAgentId

    public const string ThumbnailGenerationAgentId = "ThumbnailGenerationAgent";
    #endregion
    #region Area: ThumbnailGenerationDomainId

    public const string ThumbnailGenerationDomainId = "ThumbnailGenerationDomain";
    #endregion
    #region Area: ThumbnailGenerationProcessName

    public const string ThumbnailGenerationProcessName = "LantedorThumbnailGeneration";
    #endregion

    #region Area: Health Monitoring Items

    public const string HealthMonitoringDatabaseError = "Database Errors";
    public const string HealthMonitoringServersVersionValidation = "ServersVersionValidation";
    /// <summary>
    /// Two format items, like the other Msmq and DigitalSignature entries in this region.
    /// </summary>
    public const string HealthMonitoringMsmq = "Msmq {0} {1}";
    public const string HealthMonitoringWatermarking = "DigitalSignature {0} {1}";
    public const string HealthMonitoringDatabaseFlooding = "DatabaseFlooding";
    #endregion


    #region Device services
    public const string AdvancedSettingEnableDeviceServices = "EnableDeviceServices";
    public const string AdvancedSettingDeviceServicesImageName = "DeviceServicesImageName";
    public const string AdvancedSettingDeviceServicesServerPort = "DeviceServicesServerPort";
    #endregion

    #region Agent

    public const string ArchiverCommands = "Archiver Agent commands";
    #endregion

    #region Area: ETW2PerfCounter Settings

    /// <summary>
    /// Settings file name for ETW2PerfCounter, kept apart from the service keys that follow.
    /// </summary>
    public const string ETWPerfCounterSettingsFileName = "etw2PerfCounter";

    // ETW2PerfCounter service keys
    public const string ETW2PerfCounterPrefix = "ETW2PerfCounter";
    public const string ETW2PerfCounterDomainId = "ETW2PerfCounterDomain";
    public const string ETW2PerfCounterAgentId = "ETW2PerfCounterAgent";
    public const string ETW2PerfCounterProcessName = "LantedorETW2PerfCounter";
    #endregion

    #region Advanced Setting
    public const string AdvancedSettingOutputpinStateBatchInterval = "OutputPinStateBatchInterval";
    public const string AdvancedSettingEnableNetworkTrace = "EnableNetworkTrace";
    #endregion


    #region Private fields and methods
    /// <summary>
    /// This field and the two below stay null until the matching property is first read, and then
    /// cache the result of GetKey.
    /// </summary>
    private static byte[] s_omnicastPrivateKey;
    private static byte[] s_defaultInitialDigest;
    private static byte[] s_defaultPrivateKey;

    /// <summary>
    /// Every byte of the stored arrays is XOR-ed with this single value when a key is produced.
    /// </summary>
    private const int FileOffsetCheck = 58; //0x3A 

    /// <summary>
    /// Stored form of the key; OmnicastPrivateKey turns it into the returned bytes through GetKey.
    /// </summary>
    private static readonly byte[] OmnicastPrivateKey2 = {
                                                           0x00 /* KEY_PLACEHOLDER */
                                                         };

    private static readonly byte[] DefaultInitialDigest2 =
      {
        0x00 /* DIGEST_PLACEHOLDER */
      };

    private static readonly byte[] DefaultPrivateKey2 = {
                                                          0x00 /* KEY_PLACEHOLDER */
                                                        };


    /// <summary>
    /// Allocates a new array the same length as source and copies source into it, so the stored
    /// array is never changed. It then XORs each byte with FileOffsetCheck. For example, a stored
    /// byte 0x41 becomes 0x41 ^ 0x3A = 0x7B. Applying the same XOR again restores the stored byte.
    /// An empty source gives an empty array, and a null source throws when Length is read.
    /// </summary>
    internal static void GetKey(ref byte[] destination, byte[] source)
    {
      // The ref parameter lets this assignment replace the caller's static field directly, so the
      // property sees the new array after the call.
      destination = new byte[source.Length];
      Buffer.BlockCopy(source, 0, destination, 0, source.Length);
      for (int i = 0; i < destination.Length; i++)
      {
        // The compound XOR on a byte element compiles without a cast, because the result is
        // converted back to byte.
        destination[i] ^= FileOffsetCheck;
      }
    }

    /// <summary>
    /// Computes the array once and caches it. Every later read returns the same array instance, so
    /// any change a caller makes to its contents is seen by all later readers.
    /// </summary>
    public static byte[] OmnicastPrivateKey
    {
      get
      {
        // The null check is the only marker of whether the key has been computed yet.
        if (s_omnicastPrivateKey == null)
        {
          GetKey(ref s_omnicastPrivateKey, OmnicastPrivateKey2);
        }
        return s_omnicastPrivateKey;
      }
    }

    public static byte[] DefaultInitialDigest
    {
      get
      {
        // Same lazy pattern as OmnicastPrivateKey, using DefaultInitialDigest2 as the stored
        // source.
        if (s_defaultInitialDigest == null)
        {
          GetKey(ref s_defaultInitialDigest, DefaultInitialDigest2);
        }
        return s_defaultInitialDigest;
      }
    }

    public static byte[] DefaultPrivateKey
    {
      get
      {
        // Same lazy pattern as the other two properties, using DefaultPrivateKey2 as the stored
        // source.
        if (s_defaultPrivateKey == null)
        {
          GetKey(ref s_defaultPrivateKey, DefaultPrivateKey2);
        }
        return s_defaultPrivateKey;
      }
    }


    #endregion
    #region Unit playback cache
    /// <summary>
    /// Settings file name for the unit playback cache, kept separate from the Archiver settings
    /// file name above.
    /// </summary>
    public const string UnitPlaybackCacheSettingsFileName = "UnitPlaybackCacheSettings";
    #endregion
  }
}
