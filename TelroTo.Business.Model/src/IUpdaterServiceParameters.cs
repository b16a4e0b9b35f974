/*
 * Contract for updater service settings held as settable properties, with whole-object Save and
 * Load and a Change event. Most properties also have a SaveX method that takes the new value and
 * returns a bool. Some Save methods take different arguments from their property:
 * SaveSystemIdInformation, for example, takes a string id and a flag rather than a
 * SystemIdInformation.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    public interface IUpdaterServiceParameters
    {
        string CertificateThumbprint { get; set; }

        /// <summary>
        /// EnableCertificateGeneration, IsOfflineModeSupported and IsTestUnit have no per-field
        /// Save method below.
        /// </summary>
        bool EnableCertificateGeneration { get; set; }

        bool IsOfflineModeSupported { get; set; }

        bool IsTestUnit { get; set; }

        bool IsLocalMachineOnly { get; set; }

        bool IsBackgroundCheckDisabled { get; set; }

        bool ForceDisableBackgroundCheck { get; set; }

        DateTime? LastOnlineCheck { get; set; }

        bool OverwriteLogSettings { get; set; }

        string Password { get; set; }

        List<PeerConfiguration> PeerConfigurations { get; set; }

        DownloadSettings DownloadSettings { get; set; }

        /// <summary>
        /// These three folder paths have no setter and no Save method, so callers can only read
        /// them.
        /// </summary>
        string OnlineGpackFolderPath { get; }

        string SharedGpackFolderPath { get; }

        string ExtractGpackFolderPath { get; }

        MasterGus MasterGus { get; set; }

        string UniqueIdentifier { get; set; }

        event EventHandler Change;

        bool Save();

        void Load();

        bool SaveCertificateThumbprint(string thumbprint);

        /// <summary>
        /// This takes a non-nullable DateTime, so it cannot set LastOnlineCheck back to null.
        /// </summary>
        bool SaveLastOnlineCheck(DateTime lastOnlineCheck);

        bool SaveDownloadSettings(DownloadSettings downloadSettings);

        bool SavePeerConfigurations(List<PeerConfiguration> peerConfigurations);

        bool SaveIsBackgroundCheckDisabled(bool isBackgroundCheckDisabled);

        bool SaveForceDisableBackgroundCheck(bool forceDisableBackgroundCheck);

        bool SaveIsLocalMachineOnly(bool isLocalMachineOnly);

        bool SaveGusPassword(string hashedPassword);

        bool SaveMasterGus(MasterGus masterGus);

        bool SaveUniqueIdentifier(string uniqueIdentifier);

        bool SaveLogsOverwriteSetting(bool overwriteSettings);

        SystemIdInformation SystemIdInformation { get; set; }

        bool DisableLicenseRefresh { get; set; }

        SecurityCenterMode CurrentSecurityCenterMode { get; set; }

        LogInformation LogInformation { get; set; }

        DateTime? LatestSuccessfulLicenseRefresh { get; set; }

        DateTime? LastSubmittedLogs { get; set; }

        bool SaveSystemIdInformation(string systemId, bool refreshTimeStamp);

        bool SaveSecurityCenterMode(SecurityCenterMode currentSecurityCenterMode);

        bool SaveLogInformation(LogInformation logInformation);

        /// <summary>
        /// The argument name asks for a UTC time.
        /// </summary>
        bool SaveLatestSuccessfulLicenseRefresh(DateTime latestSuccessfulLicenseRefreshUtc);

        bool SaveLastSubmittedLogs(DateTime lastSubmittedLogs);

        CollectionPolicyInformation CollectionPolicyInformation { get; set; }

        CollectionPolicy GetCollectionPolicy();

        bool SaveCollectionPolicy(CollectionPolicy policy, bool refreshTimeStamp);

        /// <summary>
        /// Gets or sets the amount of minutes between automatic deferred retries (null means no retry).
        /// </summary>
        int? RetrySelfUpdateDelayMinutes { get; set; }

        /// <summary>
        /// This flag, DisableLicenseRefresh and RetrySelfUpdateDelayMinutes have no per-field Save
        /// method here.
        /// </summary>
        bool IsDatabaseAutomaticBackupDisabled { get; set; }

        GusServiceUserCredentials GusServiceUserCredentials { get; set; }

        bool SaveGusServiceUserCredentials(GusServiceUserCredentials gusServiceUserCredentials);

        WebProxy WebProxy { get; set; }

        bool SaveWebProxy(WebProxy webProxy);

        /// <summary>
        /// This is a method separate from the WebProxy property; by its name, it returns the proxy
        /// in decrypted form.
        /// </summary>
        WebProxy GetDecryptedWebProxy();

        /// <summary>
        /// This uses the model enum, whose aliases share values: PendingApproval equals Pending
        /// (both 1), and Enrolled equals Approved (both 2).
        /// </summary>
        SlaveEnrollmentState EnrollmentState { get; set; }

        bool SaveEnrollmentState(SlaveEnrollmentState enrollmentState);
    }
}
