/*
 * Declares the settings service. It covers the system id and Security Center information,
 * configuration, download, log and general settings, the Gus password, the service user and the
 * slave configuration. Several mutators take a token and return bool, and some setters take a
 * Dictionary<int, string> named errors. Refreshing system information and the license returns a
 * Task, while the other calls are synchronous. Three events report a Web API reboot need, a failed
 * system restart and new LocalMachineInformation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.MasterMessages;
using TelroTo.Common;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface ISettingBusiness
    {
        event EventHandler WebApiRequiresReboot;
        event EventHandler RestartSystemFailed;
        event EventHandler<LocalMachineInformation> LocalMachineInformationChanged;

        string GetSystemId();
        SecurityCenterSystemInformation GetSecurityCenterSystemInfo();

        /// <summary>
        /// Both wait times are read-only ints, and the signature gives no unit for them.
        /// </summary>
        int FirstCheckWaitTime { get; }
        int FirstEnrollWaitTime { get; }

        void ActivateSecurityCenter(string systemId, string validationKey, GpackItem item);
        /// <summary>
        /// Unlike the other setters, this one returns its Dictionary&lt;int, string&gt; instead of
        /// taking one as a parameter.
        /// </summary>
        Dictionary<int, string> SetConfiguration(GusConfiguration configuration, UpdateServiceState state);

        void SetDownloadSettings(DownloadSettings downloadSettings, Dictionary<int, string> errors);
        DownloadSettings GetDownloadSettings();

        LogSettings GetLogSettings();
        DateTime? GetLatestSuccessfulLicenseRefresh();
        void SetLogSettings(LogSettings logSettings, Dictionary<int, string> errors);

        bool IsBackgroundCheckDisabled();
        bool GetForceDisableBackgroundCheck();
        bool IsLocalMachineOnly();


        void CreateInternetCheckerSettingsIfNeeded();
        bool HasInternet();

        /// <summary>
        /// These three calls take a token string and report the outcome as a bool.
        /// </summary>
        bool DisableInternet(string token);
        bool EnableInternet(string token);
        bool DeleteGpackFolder(string token);


        void ChangeGusPassword(PasswordChange passwordChange);
        void SetGusPassword(string password);
        bool IsPasswordValid(string password);
        bool IsPasswordInitialized();

        /// <summary>
        /// Like the internet and Gpack folder calls, these checks take a token string.
        /// </summary>
        bool IsGetUpdateServiceStateAllowed(string token);
        bool IsCheckForUpdatesAllowed(string token);

        void CreateUniqueIdentifier();

        Task RefreshSystemInformation();

        void RefreshOnlineToken();

        Task RefreshLicense();

        /// <summary>
        /// timeBeforeRestart defaults to 0, and the signature gives no unit for it.
        /// </summary>
        void RestartSystem(int timeBeforeRestart = 0);
        SecurityCenterMode GetSecurityCenterMode();

        /// <summary>
        /// This has the same signature as ISecurityCenterModeManager.SetSecurityCenterMode, with
        /// the refresh flag defaulting to false.
        /// </summary>
        void SetSecurityCenterMode(bool refreshSecurityCenterVersion = false);

        void DisposeSettingScheduler();

        void TryFixGusShortcut();

        void ManageAdditionalInformation(IDictionary<string, string> additionalInformation);

        /// <summary>
        /// The parameter is a nullable bool, so null is a third input besides true and false.
        /// </summary>
        void SetCheckForUpdatesFromInstallation(bool? allowCheckForUpdates);

        void SetCollectionPolicy(int? collectionPolicy);
        SignalRConnectionType GetSignalRConnectionType(string connectionType);
        bool IsUserAdminOrDefault(string userName, string password);
        Settings GetSettings();
        /// <summary>
        /// The save returns a Settings object rather than void.
        /// </summary>
        Settings SaveSettings(Settings settings);

        ServiceUser GetServiceUser();
        /// <summary>
        /// This takes a NewServiceUser but returns a ServiceUser, the same type that GetServiceUser
        /// returns.
        /// </summary>
        ServiceUser SaveServiceUser(NewServiceUser serviceUser);
        bool DeleteServiceUser();

        GusConfiguration GetSlaveConfiguration();
        GusType GetGusType();
        void SetSlaveConfiguration(MasterConfiguration masterConfiguration);
    }
}
