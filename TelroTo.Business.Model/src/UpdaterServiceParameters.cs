/*
 * Holds the update service's persisted settings and writes them to TelroToParameters.xml under the
 * service's program data folder through an injected serializer. Load copies the stored values, or
 * the serializer's defaults when the file is absent, onto this instance, so it runs before the
 * settings are relied on. Each Save* method sets one value and then calls Save, which writes the
 * whole object under a lock shared by all instances and raises Change on success; any failure is
 * logged and reported as false. Web proxy passwords are protected with Windows data protection
 * when saved and unprotected only in a cloned copy when read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using TelroTo.Business.Model.Helpers;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using Force.DeepCloner;

namespace TelroTo.Business.Model
{
    public class UpdaterServiceParameters : IUpdaterServiceParameters
    {
        /// <summary>
        /// Fallback for RetrySelfUpdateDelayMinutes when no value is set: 1440 minutes, which is 24
        /// hours.
        /// </summary>
        private const int DefaultRetrySelfUpdateDelayMinutes = 1440;
        /// <summary>
        /// Passed with the machine scope to both WindowsProtect in SaveWebProxy and
        /// WindowsUnprotect in GetDecryptedWebProxy, so the two calls stay paired.
        /// </summary>
        private const string ProtectionKey = "PROTECTION_KEY_PLACEHOLDER";
        /// <summary>
        /// Static, so two instances saving at the same time cannot run the serializer on the
        /// parameters file concurrently.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Created from the factory under this class's name; used for the debug traces in the Save*
        /// methods and for failure logging.
        /// </summary>
        private readonly ILoggerHelper _logger;
        /// <summary>
        /// Backing value for RetrySelfUpdateDelayMinutes. It starts null, but the setter never
        /// stores null.
        /// </summary>
        private int? _retrySelfUpdateDelayMinutes;
        private readonly IUpdaterServiceParametersSerializer _serializer;

        /// <summary>
        /// Raised after each successful Save, with this instance as sender and empty arguments.
        /// </summary>
        public event EventHandler Change;

        /// <summary>
        /// Load and Save depend on the serializer. When no factory is given the logger stays null.
        /// </summary>
        public UpdaterServiceParameters(ILogHelperFactory logHelperFactory, IUpdaterServiceParametersSerializer serializer)
        {
            _logger = logHelperFactory?.CreateLoggerHelper(nameof(UpdaterServiceParameters));
            _serializer = serializer;
        }

        /// <summary>
        /// Persisted through SaveCertificateThumbprint and restored by Load.
        /// </summary>
        public string CertificateThumbprint { get; set; }

        public bool EnableCertificateGeneration { get; set; }

        public bool IsBackgroundCheckDisabled { get; set; }

        /// <summary>
        /// Kept apart from IsBackgroundCheckDisabled, and each has its own Save method.
        /// </summary>
        public bool ForceDisableBackgroundCheck { get; set; }

        public bool OverwriteLogSettings { get; set; }

        public bool IsLocalMachineOnly { get; set; }

        public bool IsOfflineModeSupported { get; set; }

        public bool IsTestUnit { get; set; }

        /// <summary>
        /// Gets or sets the last time online check queries to the cloud generate one
        /// </summary>
        public DateTime? LastOnlineCheck { get; set; }

        /// <summary>
        /// Gets or sets the information related to the master server (can be null).
        /// </summary>
        public MasterGus MasterGus { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets the Online gpack files folder
        /// </summary>
        public string OnlineGpackFolderPath
        {
            // Recomputed from DownloadSettings.DownloadPath on every read, so it follows any later
            // SaveDownloadSettings. For example, a download path of C:\Data gives
            // C:\Data\OnlineGpack. DownloadSettings must not be null when this is read.
            get { return Path.Combine(DownloadSettings.DownloadPath, "OnlineGpack"); }
        }

        /// <summary>
        /// Gets the Shared gpack files folder
        /// </summary>
        public string SharedGpackFolderPath
        {
            // Also derived from the download path on each read, giving a SharedGpacks subfolder.
            get { return Path.Combine(DownloadSettings.DownloadPath, "SharedGpacks"); }
        }

        /// <summary>
        /// Gets the extracted folder
        /// </summary>
        public string ExtractGpackFolderPath
        {
            // Also derived from the download path on each read, giving an Extract subfolder.
            get { return Path.Combine(DownloadSettings.DownloadPath, "Extract"); }
        }

        /// <summary>
        /// Gets or sets the list of peer configurations
        /// </summary>
        /// <value>
        /// The peer configurations.
        /// </value>
        public List<PeerConfiguration> PeerConfigurations { get; set; } = new List<PeerConfiguration>();

        /// <summary>
        /// Persisted through SaveUniqueIdentifier and restored by Load.
        /// </summary>
        public string UniqueIdentifier { get; set; }

        /// <summary>
        /// Created on demand by SaveSystemIdInformation while it is still null.
        /// </summary>
        public SystemIdInformation SystemIdInformation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating wherever or not this service cannot refresh its licenses with metwork.
        /// </summary>
        public bool DisableLicenseRefresh { get; set; }

        /// <summary>
        /// Gets or sets the value CurrentSecurityCenterMode
        /// </summary>
        public SecurityCenterMode CurrentSecurityCenterMode { get; set; }

        /// <summary>
        /// Information about logs settings.
        /// </summary>
        public LogInformation LogInformation { get; set; }

        /// <summary>
        /// Gets or sets when was later successful license refresh.
        /// </summary>
        public DateTime? LatestSuccessfulLicenseRefresh { get; set; }

        /// <summary>
        /// Gets or sets when was last client logs submitted.
        /// </summary>
        public DateTime? LastSubmittedLogs { get; set; }

        /// <summary>
        /// Gets or sets collection policy information.
        /// 
        /// This object MUST be serializable to be stored in a file
        /// <see cref="TelroTo.Common.Helpers.Serialization.SerializeXml"/>
        /// </summary>
        public CollectionPolicyInformation CollectionPolicyInformation { get; set; }

        /// <summary>
        /// Restored by Load but set by no Save method here. Its value is written whenever any Save
        /// runs.
        /// </summary>
        public bool IsDatabaseAutomaticBackupDisabled { get; set; }

        /// <summary>
        /// Persisted through SaveGusServiceUserCredentials.
        /// </summary>
        public GusServiceUserCredentials GusServiceUserCredentials { get; set; }
        
        /// <summary>
        /// Holds the proxy password in protected form once it is set through SaveWebProxy or
        /// restored by Load. GetDecryptedWebProxy returns a readable copy.
        /// </summary>
        public WebProxy WebProxy { get; set; }

        /// <summary>
        /// Persisted through SaveEnrollmentState.
        /// </summary>
        public SlaveEnrollmentState EnrollmentState { get; set; }

        /// <summary>
        /// Defaults to the updater service's program data folder, so the gpack folder paths work
        /// before Load. Load then replaces it with the stored settings.
        /// </summary>
        public DownloadSettings DownloadSettings { get; set; } = new DownloadSettings { DownloadPath = GlobalConstants.GetProgramDataFolderUpdaterService() };

        /// <summary>
        /// Never reads as null: when the backing value is unset the getter yields 1440.
        /// </summary>
        public int? RetrySelfUpdateDelayMinutes
        {
            get
            {
                if (_retrySelfUpdateDelayMinutes == null)
                {
                    return DefaultRetrySelfUpdateDelayMinutes;
                }

                return _retrySelfUpdateDelayMinutes;
            }
            set
            {
                // Assigning null stores the 1440 default instead of null, so later writes always
                // contain a number.
                _retrySelfUpdateDelayMinutes = value == null ? DefaultRetrySelfUpdateDelayMinutes : value;
            }
        }

        /// <summary>
        /// Load and Save both use this path: TelroToParameters.xml inside the updater service's
        /// program data folder.
        /// </summary>
        public static string GetParametersFilePath()
        {
            return Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), @"TelroToParameters.xml");
        }

        /// <summary>
        /// Loads GUS parameters
        /// </summary>
        public void Load()
        {
            string path = GetParametersFilePath();
            UpdaterServiceParameters parameters;

            // A missing file falls back to the serializer's defaults. There is no catch here, so a
            // Deserialize failure propagates to the caller of Load.
            if (File.Exists(path))
            {
                parameters = _serializer.Deserialize(path);
            }
            else
            {
                // Most of the time this code path is executed after an installation.
                // Fallback on the default values.
                parameters = _serializer.GetDefaultUpdaterServiceParameters();
            }

            // Values are copied onto this instance rather than the instance being replaced, so
            // existing references and Change subscribers stay valid. A new persisted property must
            // also be copied here, or it is lost on load.
            CertificateThumbprint = parameters.CertificateThumbprint;
            EnableCertificateGeneration = parameters.EnableCertificateGeneration;
            IsLocalMachineOnly = parameters.IsLocalMachineOnly;
            IsBackgroundCheckDisabled = parameters.IsBackgroundCheckDisabled;
            ForceDisableBackgroundCheck = parameters.ForceDisableBackgroundCheck;
            IsTestUnit = parameters.IsTestUnit;
            IsOfflineModeSupported = parameters.IsOfflineModeSupported;
            LastOnlineCheck = parameters.LastOnlineCheck;
            PeerConfigurations = parameters.PeerConfigurations;
            // Only the password keeps its current value when the loaded one is null. Every other
            // assignment here overwrites, even with null.
            Password = parameters.Password ?? Password;
            // Replacing DownloadSettings also moves the three gpack folder paths, because they are
            // computed from it.
            DownloadSettings = parameters.DownloadSettings;
            MasterGus = parameters.MasterGus;
            EnrollmentState = parameters.EnrollmentState;
            UniqueIdentifier = parameters.UniqueIdentifier;
            SystemIdInformation = parameters.SystemIdInformation;
            CollectionPolicyInformation = parameters.CollectionPolicyInformation;
            DisableLicenseRefresh = parameters.DisableLicenseRefresh;
            OverwriteLogSettings = parameters.OverwriteLogSettings;
            CurrentSecurityCenterMode = parameters.CurrentSecurityCenterMode;
            LogInformation = parameters.LogInformation;
            LatestSuccessfulLicenseRefresh = parameters.LatestSuccessfulLicenseRefresh;
            LastSubmittedLogs = parameters.LastSubmittedLogs;
            // The source's getter has already turned a missing value into 1440, and this setter
            // does the same for null.
            RetrySelfUpdateDelayMinutes = parameters.RetrySelfUpdateDelayMinutes;
            IsDatabaseAutomaticBackupDisabled = parameters.IsDatabaseAutomaticBackupDisabled;
            GusServiceUserCredentials = parameters.GusServiceUserCredentials;
            WebProxy = parameters.WebProxy;
        }

        /// <summary>
        /// Returns the stored policy. When none is stored, it records Limited without refreshing
        /// the timestamp, saves, and returns Limited, so a first call can write the file and raise
        /// Change.
        /// </summary>
        public CollectionPolicy GetCollectionPolicy()
        {
            if (CollectionPolicyInformation?.CollectionPolicy != null)
            {
                return CollectionPolicyInformation.CollectionPolicy.Value;
            }

            // The Save result is ignored, so Limited is returned even if writing the file failed.
            SaveCollectionPolicy(CollectionPolicy.Limited, false);
            return TelroTo.Common.CollectionPolicy.Limited;
        }

        /// <summary>
        /// Virtual so subclasses can override persistence. Returns true after writing and
        /// notifying, and false after logging any exception.
        /// </summary>
        public virtual bool Save()
        {
            try
            {
                string path = GetParametersFilePath();

                // Only the serializer call runs under the lock. Notification happens after the
                // lock is released.
                lock (Lock)
                {
                    _serializer.Serialize(this, path);
                }

                // Change fires only after a successful write. An exception thrown by a handler is
                // caught below, logged, and turns the result into false even though the file was
                // written.
                OnChange();
                return true;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_UPDATER_PARAMETERS_SERIALIZATION_FAIL);
                return false;
            }
        }

        /// <summary>
        /// Every Save* method below follows the same order: the in-memory value changes first and
        /// stays changed even when Save returns false.
        /// </summary>
        public bool SaveCertificateThumbprint(string thumbprint)
        {
            CertificateThumbprint = thumbprint;
            return Save();
        }

        public bool SaveLastOnlineCheck(DateTime lastOnlineCheck)
        {
            LastOnlineCheck = lastOnlineCheck;
            return Save();
        }
    
        public bool SaveDownloadSettings(DownloadSettings downloadSettings)
        {
            DownloadSettings = downloadSettings;
            return Save();
        }

        public bool SavePeerConfigurations(List<PeerConfiguration> peerConfigurations)
        {
            PeerConfigurations = peerConfigurations;
            return Save();
        }

        public bool SaveIsBackgroundCheckDisabled(bool isBackgroundCheckDisabled)
        {
            IsBackgroundCheckDisabled = isBackgroundCheckDisabled;
            return Save();
        }

        public bool SaveForceDisableBackgroundCheck(bool forceDisableBackgroundCheck)
        {
            ForceDisableBackgroundCheck = forceDisableBackgroundCheck;
            return Save();
        }
    
        public bool SaveIsLocalMachineOnly(bool isLocalMachineOnly)
        {
            IsLocalMachineOnly = isLocalMachineOnly;
            return Save();
        }

        /// <summary>
        /// The value is stored exactly as given and is not hashed here.
        /// </summary>
        public bool SaveGusPassword(string hashedPassword)
        {
            Password = hashedPassword;
            return Save();
        }

        public bool SaveMasterGus(MasterGus masterGus)
        {
            MasterGus = masterGus;
            return Save();
        }

        public bool SaveUniqueIdentifier(string uniqueIdentifier)
        {
            UniqueIdentifier = uniqueIdentifier;
            return Save();
        }

        public bool SaveLogsOverwriteSetting(bool overwriteSettings)
        {
            OverwriteLogSettings = overwriteSettings;
            return Save();
        }

        /// <summary>
        /// Creates SystemIdInformation on first use and replaces the id. The UTC Timestamp is
        /// updated only when refreshTimestamp is true, so false keeps the previous time.
        /// </summary>
        public bool SaveSystemIdInformation(string systemId, bool refreshTimestamp)
        {
            if (SystemIdInformation == null)
            {
                SystemIdInformation = new SystemIdInformation();
            }

            _logger.TraceDebug($"Refreshing system ID for %%{systemId}%%");

            SystemIdInformation.SystemId = systemId;
            if (refreshTimestamp)
            {
                SystemIdInformation.Timestamp = DateTime.UtcNow;
            }

            return Save();
        }

        public bool SaveSecurityCenterMode(SecurityCenterMode currentSecurityCenterMode)
        {
            CurrentSecurityCenterMode = currentSecurityCenterMode;
            return Save();
        }

        public bool SaveLogInformation(LogInformation logInformation)
        {
            LogInformation = logInformation;
            return Save();
        }

        public bool SaveLatestSuccessfulLicenseRefresh(DateTime latestSuccessfulLicenseRefreshUtc)
        {
            LatestSuccessfulLicenseRefresh = latestSuccessfulLicenseRefreshUtc;
            return Save();
        }

        public bool SaveLastSubmittedLogs(DateTime lastSubmittedLogs)
        {
            LastSubmittedLogs = lastSubmittedLogs;
            return Save();
        }

        /// <summary>
        /// Same pattern as SaveSystemIdInformation: create the holder on demand, set the policy,
        /// and refresh the UTC timestamp only when asked. GetCollectionPolicy calls this with
        /// false.
        /// </summary>
        public bool SaveCollectionPolicy(CollectionPolicy policy, bool refreshTimestamp)
        {
            if (CollectionPolicyInformation == null)
            {
                CollectionPolicyInformation = new CollectionPolicyInformation();
            }

            _logger.TraceDebug($"Refreshing collection policy for {policy}");
            CollectionPolicyInformation.CollectionPolicy = policy;
            if (refreshTimestamp)
            {
                CollectionPolicyInformation.Timestamp = DateTime.UtcNow;
            }

            return Save();
        }

        public bool SaveGusServiceUserCredentials(GusServiceUserCredentials gusServiceUserCredentials)
        {
            GusServiceUserCredentials = gusServiceUserCredentials;
            return Save();
        }

        /// <summary>
        /// Protects the password on the passed object itself before storing it, so afterwards the
        /// caller's instance also holds the protected form. A null proxy, or one without
        /// credentials, is stored unchanged.
        /// </summary>
        public bool SaveWebProxy(WebProxy webProxy)
        {
            if (webProxy?.UserCredentials != null)
            {
                // With LocalMachine scope the protected value is bound to this computer rather
                // than to a single user account.
                webProxy.UserCredentials.Password = Protection.WindowsProtect(webProxy.UserCredentials.Password, DataProtectionScope.LocalMachine, ProtectionKey);
            }

            WebProxy = webProxy;
            return Save();
        }

        public bool SaveEnrollmentState(SlaveEnrollmentState enrollmentState)
        {
            EnrollmentState = enrollmentState;
            return Save();
        }

        /// <summary>
        /// Returns a deep copy whose password is unprotected, leaving the stored WebProxy in
        /// protected form. Returns null when there is no proxy, its address is null or blank, or
        /// unprotection throws.
        /// </summary>
        public WebProxy GetDecryptedWebProxy()
        {
            // Cloning first keeps the readable password out of the stored instance that Save
            // serializes.
            WebProxy webProxy = WebProxy?.DeepClone();
            if (string.IsNullOrWhiteSpace(webProxy?.Address))
            {
                return null;
            }

            try
            {
                if (webProxy.UserCredentials != null)
                {
                    webProxy.UserCredentials.Password = Protection.WindowsUnprotect(webProxy.UserCredentials.Password, DataProtectionScope.LocalMachine, ProtectionKey);
                }

                return webProxy;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to retrieve WebProxy information");
            }
            
            return null;
        }

        /// <summary>
        /// Virtual hook for subclasses. Change is raised only when a handler is attached.
        /// </summary>
        protected virtual void OnChange()
        {
            Change?.Invoke(this, EventArgs.Empty);
        }
    }
}
