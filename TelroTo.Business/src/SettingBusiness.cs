/*
 * Central settings layer for the update service: it reads and writes service configuration through
 * the updater parameters store, gets and pushes SC licenses, decides whether the machine has
 * internet access, and maintains download folders, log folders and shortcuts. Changes come in
 * three ways: SetConfiguration for a full request from the user interface, SaveSettings and the
 * service-user methods for the simplified settings API, and SetSlaveConfiguration for values
 * pushed by the main server. Most changes return error entries keyed by TypeChange values instead
 * of throwing. Events from the scheduler wrapper, the mode manager and the local machine
 * information manager are subscribed in the constructor and re-raised as this class's own events.
 * The one piece of mutable state is SystemRestartTimer, which the constructor creates and
 * RestartSystem starts. SetConfiguration applies nothing unless the service state is Idle.
 */
namespace TelroTo.Business
{
    #region

    using TelroTo.Business.Helpers;
    using TelroTo.Business.Events;
    using TelroTo.Business.Exceptions;
    using TelroTo.Business.Interfaces;
    using TelroTo.Business.Model;
    using TelroTo.Business.Model.Installation;
    using TelroTo.Business.Model.Items;
    using TelroTo.Business.Model.MasterMessages;
    using TelroTo.Business.Model.ServiceOptions;
    using TelroTo.Common;
    using TelroTo.Common.Constants;
    using TelroTo.Common.Diagnostics;
    using TelroTo.Common.Exceptions;
    using TelroTo.Common.Helpers;
    using TelroTo.Common.Logging;
    using TelroTo.Common.Resources;
    using TelroTo.OnlineServiceProxy;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading.Tasks;
    using System.Timers;

    #endregion

    public partial class SettingBusiness : ISettingBusiness
    {
        /// <summary>
        /// Created in the constructor from the log helper factory under the name SettingBusiness;
        /// methods here log through it and do not write to another logger.
        /// </summary>
        private readonly ILoggerHelper _logger;
        /// <summary>
        /// Creates a web service client for each license request; ResetToken is called on it when
        /// the SC mode changes, when RefreshOnlineToken runs, or when a pushed system id or
        /// collection policy differs.
        /// </summary>
        private readonly IUpdateWebServiceFactory _updateWebServiceFactory;
        /// <summary>
        /// Reaches the local SC REST endpoint: license validation and push, license details, server
        /// admin information, and reading or saving the endpoint port.
        /// </summary>
        private readonly IScRestManager _scRestManager;
        private readonly IInternetCheckerSetting _internetCheckerSetting;
        private readonly INetworkServiceFactory _networkServiceFactory;
        private readonly IUniqueIdentifierManager _uniqueIdentifierManager;
        /// <summary>
        /// Resolver asked for a new system-information manager each time
        /// GetSecurityCenterSystemInfoManager runs.
        /// </summary>
        private readonly ISecurityCenterInfoManagerResolver _securityCenterSystemInfoManagerResolver;
        private readonly ISecurityCenterModeManager _securityCenterModeManager;
        /// <summary>
        /// Schedules the deferred log-folder move and Web API restart; its MoveLogsFolderRequested
        /// and RestartWebApiRequested events come back into this class through the handlers below.
        /// </summary>
        private readonly ISettingSchedulerWrapper _settingSchedulerWrapper;
        private readonly IApplicationParameters _applicationParameters;
        private readonly IProcessManager _processManager;
        private readonly IInstalledSoftwareManager _installedSoftwareManager;
        private readonly IRegistryManager _registryManager;
        private readonly ICredentialsHelper _credentialsHelper;
        private readonly IGusTypeManager _gusTypeManager;
        private readonly IDiagnosticManager _diagnosticManager;
        private readonly IMasterGusParameters _masterGusParameters;
        private readonly IMappingHelper _mappingHelper;
        /// <summary>
        /// Persistent store that nearly every method reads or writes; Save calls that return a bool
        /// are turned into error entries by the small wrapper methods near the end.
        /// </summary>
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        /// <summary>
        /// Used by HasInternet to ask whether a main-server proxy is currently active.
        /// </summary>
        private readonly IPeerFinder _peerFinder;
        /// <summary>
        /// Provides the 20-second pause between license retry attempts in TryGetUpgradedScLicense.
        /// </summary>
        private readonly IWaitHelper _waitHelper;

        /// <summary>
        /// Created once in the constructor; RestartSystem starts it again on every call.
        /// </summary>
        internal Timer SystemRestartTimer;

        /// <summary>
        /// Seconds. Default 7200 (two hours) when not configured.
        /// </summary>
        public int FirstCheckWaitTime
        {
            // Example: a configured value of 1800 is returned as is; with no configured value the
            // getter returns 7200.
            get
            {
                if (_applicationParameters.FirstCheckWaitTime.HasValue)
                {
                    return _applicationParameters.FirstCheckWaitTime.Value;
                }

                return 7200;
            }
        }

        /// <summary>
        /// Seconds. Default 3600 (one hour) when not configured.
        /// </summary>
        public int FirstEnrollWaitTime
        {
            // Example: a configured value of 600 is returned as is; with no configured value the
            // getter returns 3600.
            get
            {
                if (_applicationParameters.FirstEnrollWaitTime.HasValue)
                {
                    return _applicationParameters.FirstEnrollWaitTime.Value;
                }

                return 3600;
            }
        }

        /// <summary>
        /// Raised with null event args when the scheduler wrapper asks for a Web API restart, for
        /// example after a download folder change.
        /// </summary>
        public event EventHandler WebApiRequiresReboot;

        /// <summary>
        /// Raised from the timer's Elapsed callback, which runs on a thread-pool thread because no
        /// SynchronizingObject is set, with the timer as sender.
        /// </summary>
        public event EventHandler RestartSystemFailed;

        /// <summary>
        /// Re-raised from the local machine information manager with the previous information as
        /// the event payload and this instance as sender.
        /// </summary>
        public event EventHandler<LocalMachineInformation> LocalMachineInformationChanged;

        /// <summary>
        /// A change of Security Center mode invalidates the online token.
        /// </summary>
        private void OnSecurityCenterModeChanged(object sender, EventArgs e)
        {
            _updateWebServiceFactory.ResetToken();
        }

        private void OnMoveLogsFolderRequested(object sender, MoveLogsFolderEventArgs args)
        {
            // Runs on the thread that raised the event; MoveLogsFolder only queues the work on a
            // task and returns at once.
            MoveLogsFolder(args.OldLogsFolder, args.NewLogsFolder);
        }

        private void OnRestartWebApiRequested(object sender, EventArgs args)
        {
            InvokeWebApiRequiresReboot();
        }

        private void OnLocalMachineInformationChanged(object sender, LocalMachineInformation oldLocalMachineInformation)
        {
            // The original sender is dropped; subscribers to LocalMachineInformationChanged see
            // this instance as sender.
            InvokeLocalMachineInformationChanged(oldLocalMachineInformation);
        }

        private void OnRestartSystemFailed(object sender, EventArgs args)
        {
            // Forwards the timer's sender and args unchanged, so subscribers see the timer rather
            // than this instance as sender.
            RestartSystemFailed?.Invoke(sender, args);
        }

        /// <summary>
        /// Total number of calls TryGetUpgradedScLicense may make, the first call included, when it
        /// starts from attempt 0.
        /// </summary>
        private readonly int MaxNumberOfRetryToGetLicense = 5;

        /// <summary>
        /// Stores the dependencies, subscribes to four source events and creates the stopped
        /// restart timer; localMachineInformationManager is used for its event subscription and is
        /// not kept in a field.
        /// </summary>
        public SettingBusiness(IUpdateWebServiceFactory updateWebServiceFactory
            , IScRestManager scRestManager
            , INetworkServiceFactory networkServiceFactory
            , IInternetCheckerSetting internetCheckerSetting
            , IUniqueIdentifierManager uniqueIdentifierManager
            , ISecurityCenterInfoManagerResolver securityCenterSystemInfoManagerResolver
            , ISecurityCenterModeManager securityCenterModeManager
            , IUpdaterServiceParameters parameters
            , ISettingSchedulerWrapper settingScheduleWrapper
            , IApplicationParameters applicationParameters
            , IProcessManager processManager
            , IInstalledSoftwareManager installedSoftwareManager
            , IRegistryManager registryManager
            , ILogHelperFactory logHelperFactory
            , ICredentialsHelper credentialsHelper
            , IGusTypeManager gusTypeManager
            , IDiagnosticManager diagnosticManager
            , ILocalMachineInformationManager localMachineInformationManager
            , IMasterGusParameters masterGusParameters
            , IMappingHelper mappingHelper
            , IPeerFinder peerFinder
            , IWaitHelper waitHelper)
        {
            _logger = logHelperFactory.CreateLoggerHelper("SettingBusiness");
            _updateWebServiceFactory = updateWebServiceFactory;
            _scRestManager = scRestManager;
            _internetCheckerSetting = internetCheckerSetting;
            _uniqueIdentifierManager = uniqueIdentifierManager;
            _updaterServiceParameters = parameters;
            _securityCenterSystemInfoManagerResolver = securityCenterSystemInfoManagerResolver;
            _securityCenterModeManager = securityCenterModeManager;
            _settingSchedulerWrapper = settingScheduleWrapper;
            _applicationParameters = applicationParameters;
            _processManager = processManager;
            _installedSoftwareManager = installedSoftwareManager;
            _registryManager = registryManager;
            _credentialsHelper = credentialsHelper;
            _gusTypeManager = gusTypeManager;
            _diagnosticManager = diagnosticManager;
            _masterGusParameters = masterGusParameters;
            _mappingHelper = mappingHelper;
            _peerFinder = peerFinder;
            _networkServiceFactory = networkServiceFactory;
            _waitHelper = waitHelper;
            // Event handlers are attached for the lifetime of this object and are never detached
            // in this class.
            _securityCenterModeManager.SecurityCenterModeChanged += OnSecurityCenterModeChanged;
            _settingSchedulerWrapper.MoveLogsFolderRequested += OnMoveLogsFolderRequested;
            _settingSchedulerWrapper.RestartWebApiRequested += OnRestartWebApiRequested;
            localMachineInformationManager.LocalMachineInformationChanged += OnLocalMachineInformationChanged;

            // Timer.Start is not called here, so the timer cannot raise RestartSystemFailed until
            // RestartSystem has run.
            SetupSystemRestartTimer();
        }

        public string GetSystemId()
        {
            // Null when no system id information has been stored yet.
            return _updaterServiceParameters.SystemIdInformation?.SystemId;
        }

        public SecurityCenterSystemInformation GetSecurityCenterSystemInfo()
        {
            // Pairs the stored collection policy with the system id; SetSlaveConfiguration takes
            // one of these snapshots before its saves and one after, then compares them to decide
            // on a token reset.
            var collectionPolicy = _updaterServiceParameters.GetCollectionPolicy();

            return new SecurityCenterSystemInformation
            {
                SystemId = GetSystemId(),
                CollectionPolicy = collectionPolicy
            };
        }

        public void DisposeSettingScheduler()
        {
            // Disposes the scheduler wrapper; the handlers attached to its events in the
            // constructor stay attached.
            _settingSchedulerWrapper.Dispose();
        }

        /// <summary>
        /// Gets a license upgraded to the gpack item's version, validates it, pushes it to the SC
        /// server and reports the outcome as item details with GusErrorCode values; a
        /// CustomException becomes a detail, while other exception types propagate to the caller.
        /// </summary>
        public void ActivateSecurityCenter(string systemId, string validationKey, GpackItem item)
        {
            try
            {
                // item.Version becomes the target version; a null item throws
                // NullReferenceException here, which the CustomException catch below does not
                // handle.
                var upgradeScLicenseRequest = new UpgradeScLicenseRequest
                {
                    SystemId = systemId,
                    ValidationKey = validationKey,
                    TargetVersion = item.Version
                };

                // Attempt count starts at 0, allowing up to five tries with waits between them.
                var upgradedLicense = TryGetUpgradedScLicense(upgradeScLicenseRequest, 0);

                // An empty result means every attempt failed; failure is reported through item
                // details rather than an exception.
                if (!string.IsNullOrEmpty(upgradedLicense))
                {
                    // The license is validated by the REST manager before any push; unlike
                    // RefreshLicense there is no version-based skip of this validation.
                    if (_scRestManager.IsLicenseValidOrDefault(upgradedLicense))
                    {
                        // The push is made for the target item version, not for the currently
                        // installed one.
                        if (_scRestManager.TrySetNewLicense(upgradedLicense, item.Version))
                        {
                            // The refresh date is recorded only after the license was actually
                            // pushed.
                            UpdateLatestSuccessfulLicenseRefresh(DateTime.UtcNow);
                            item.AddDetail(CommonResources.STE_SUCCESS_UPGRADE_LICENSE);
                            _logger.TraceInformation(CommonResources.STE_SUCCESS_UPGRADE_LICENSE);
                        }
                        else
                        {
                            // A failed push and a failed validation add the same detail and error
                            // code, so the item alone does not show which of the two happened.
                            item.AddDetail(CommonResources.STE_FAILURE_UPGRADE_LICENSE, errorCode: GusErrorCode.GUS_LICENSING_CANNOT_PUSH_VALID_LICENSE_TO_SC);
                            _logger.TraceInformation(CommonResources.STE_FAILURE_UPGRADE_LICENSE);
                        }
                    }
                    else
                    {
                        item.AddDetail(CommonResources.STE_FAILURE_UPGRADE_LICENSE, errorCode: GusErrorCode.GUS_LICENSING_CANNOT_PUSH_VALID_LICENSE_TO_SC);
                        _logger.TraceInformation(CommonResources.STE_FAILURE_UPGRADE_LICENSE);
                    }
                }
                else
                {
                    // Reached when every retry failed or returned empty; the retry loop has
                    // already logged each exception, so only the item detail is added here.
                    item.AddDetail(CommonResources.STE_FAILURE_GET_SECURITY_CENTER_LICENSE, errorCode: GusErrorCode.GUS_LICENSING_CANT_RECEIVE_LICENSE_INFO);
                }
            }
            catch (CustomException exception)
            {
                _logger.TraceError(exception, CommonResources.STE_FAILURE_UPGRADE_LICENSE);
                item.AddDetail(CommonResources.STE_FAILURE_UPGRADE_LICENSE, errorCode: GusErrorCode.GUS_LICENSING_CANT_RECEIVE_LICENSE_INFO);
            }
        }

        /// <summary>
        /// Checks the current password, checks that the two new entries match, then hands policy
        /// checks and saving to SetGusPassword; every failure is an exception, which
        /// SetConfiguration maps to error entries.
        /// </summary>
        public void ChangeGusPassword(PasswordChange passwordChange)
        {
            // A null request, or one with all three fields empty, means no password change was
            // asked for.
            if (IgnoreGusPassword(passwordChange))
            {
                return;
            }

            // A null current password is treated as empty, and an empty string validates only
            // while no password has been set, as IsPasswordInitialized shows.
            var currentPassword = passwordChange.CurrentPassword ?? string.Empty;

            if (!IsPasswordValid(currentPassword))
            {
                throw new WrongPasswordException("The password entered for the Lantedor Update Service is not valid. Enter a valid password.");
            }

            var newPassword = passwordChange.NewPassword ?? string.Empty;
            var newPasswordRepeated = passwordChange.NewPasswordRepeat ?? string.Empty;
            // Compared ordinal and case-sensitive; the new password is not checked against the
            // current one here.
            if (!newPassword.Equals(newPasswordRepeated))
            {
                throw new PasswordMismatchException("Lantedor Update Service passwords do not match.");
            }

            // Example: new and repeat both "abc" pass this method; SetGusPassword then rejects the
            // value when it is shorter than the minimum length.
            SetGusPassword(newPassword);
        }

        /// <summary>
        /// Sets the password of the update service's web portal after checking the password
        /// policy: at least GUS_PASSWORD_MINIMUM_LENGTH characters, printable ASCII without
        /// spaces only, and not the current password. Only the PBKDF2 hash is stored.
        /// </summary>
        public void SetGusPassword(string password)
        {
            // Null becomes empty, which fails the length check below unless the minimum length is
            // zero.
            password = password ?? string.Empty;

            if (password.Length < GlobalConstants.GUS_PASSWORD_MINIMUM_LENGTH)
            {
                throw new PasswordPolicyException(PasswordPolicies.PasswordMinimumLength, "The Lantedor Update Service password is too short.");
            }

            // Characters from '!' to '~' are printable ASCII without the space; a space, a control
            // character or any non-ASCII character fails. Example: "pass word1" fails on its
            // space.
            if (password.Any(c => c < '!' || c > '~'))
            {
                throw new PasswordPolicyException(PasswordPolicies.ValidCharactersOnly, "The Lantedor Update Service password contains characters that are not allowed.");
            }

            // Checked last, so a short password or one with invalid characters reports those
            // violations first; validation runs against the stored hash, not a plaintext copy.
            if (IsPasswordValid(password))
            {
                throw new PasswordPolicyException(PasswordPolicies.DifferentPassword, "The new Lantedor Update Service password must differ from the current one.");
            }

            // The value stored here is what IsPasswordValid and IsPasswordInitialized validate
            // against afterwards.
            _updaterServiceParameters.SaveGusPassword(Protection.CreateNonDecryptableHash(password));
        }

        /// <summary>
        /// Applies a service-account change from a configuration request; failures go into errors
        /// under key 12 instead of being thrown.
        /// </summary>
        public void ChangeGusServiceUser(GusServiceUserChange gusServiceUserChange, Dictionary<int, string> errors)
        {
            try
            {
                // A null change or Modify false leaves the service account untouched; a
                // non-default request without a username is also ignored.
                if (gusServiceUserChange != null && gusServiceUserChange.Modify)
                {
                    if (gusServiceUserChange.IsDefault)
                    {
                        // Saving null returns the service to its default account.
                        _updaterServiceParameters.SaveGusServiceUserCredentials(null);
                    }
                    else if (!string.IsNullOrEmpty(gusServiceUserChange.Credentials?.Username))
                    {
                        var username = gusServiceUserChange.Credentials.Username;
                        var newPassword = gusServiceUserChange.Credentials.Password;

                        // Only administrator credentials are stored; the password is encrypted
                        // with local-machine DPAPI scope, so it can be decrypted only on this
                        // machine.
                        if (IsUserAdminOrDefault(username, newPassword))
                        {
                            // Key holds the DPAPI-protected password; SaveServiceUser builds the
                            // same structure with the same scope and entropy argument, so both
                            // paths store it alike.
                            var gusServiceUserCredentials = new GusServiceUserCredentials
                            {
                                Username = username,
                                Key = Protection.WindowsProtect(
                                    newPassword,
                                    DataProtectionScope.LocalMachine,
                                    "<PROTECTION_ENTROPY>")
                            };

                            _updaterServiceParameters.SaveGusServiceUserCredentials(gusServiceUserCredentials);
                        }
                        else
                        {
                            // Adds key 12; Dictionary.Add throws if the key is already present,
                            // and ChangeWebProxy below also uses key 12.
                            errors.Add(12, CommonResources.STE_GUS_SERVICE_USER_INVALID);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // IsUserAdminOrDefault already swallows its own exceptions, so this catch sees
                // failures from the protection call, the save or a null errors dictionary.
                _logger.TraceError(exception, CommonResources.STE_GUS_SERVICE_USER_INVALID);
                errors.Add(12, CommonResources.STE_GUS_SERVICE_USER_INVALID);
            }
        }

        /// <summary>
        /// Saves, replaces or removes the web proxy from a configuration request; the password is
        /// placed in UserCredentials as received, and an exception becomes an error entry.
        /// </summary>
        public void ChangeWebProxy(WebProxyChange webProxyChange, Dictionary<int, string> errors)
        {
            try
            {
                // A null change or Modify false keeps the current proxy; a blank address removes
                // the proxy.
                if (webProxyChange == null || !webProxyChange.Modify)
                {
                    return;
                }

                // Whitespace-only addresses count as blank too, so they remove the proxy instead
                // of saving it.
                if (string.IsNullOrWhiteSpace(webProxyChange.Address))
                {
                    _updaterServiceParameters.SaveWebProxy(null);
                }
                else
                {
                    var webProxy = new WebProxy
                    {
                        Address = webProxyChange.Address
                    };

                    // Missing or default credentials save the proxy without credentials;
                    // non-default credentials without a username save nothing.
                    if (webProxyChange.UserCredentialsChange == null || webProxyChange.UserCredentialsChange.IsDefault)
                    {
                        _updaterServiceParameters.SaveWebProxy(webProxy);
                    }
                    else if (!string.IsNullOrEmpty(webProxyChange.UserCredentialsChange.Credentials?.Username))
                    {
                        var username = webProxyChange.UserCredentialsChange.Credentials.Username;
                        var password = webProxyChange.UserCredentialsChange.Credentials.Password;

                        webProxy.UserCredentials = new UserCredentials
                        {
                            Username = username,
                            Password = password
                        };

                        _updaterServiceParameters.SaveWebProxy(webProxy);
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_GUS_SERVICE_USER_INVALID);
                errors.Add(12, CommonResources.STE_GUS_SERVICE_USER_INVALID);
            }
        }

        /// <summary>
        /// Example: CurrentPassword "x" with both new fields empty is not ignored; if "x" is
        /// correct, the empty new entries match and SetGusPassword rejects them on length unless
        /// the minimum is zero.
        /// </summary>
        public bool IgnoreGusPassword(PasswordChange gusPassword)
        {
            if (gusPassword == null)
            {
                return true;
            }

            return string.IsNullOrEmpty(gusPassword.CurrentPassword)
                   && string.IsNullOrEmpty(gusPassword.NewPassword)
                   && string.IsNullOrEmpty(gusPassword.NewPasswordRepeat);
        }

        /// <summary>
        /// Asks the manager for the machine's identifier on every call and stores it only when the
        /// stored one is blank or differs.
        /// </summary>
        public void CreateUniqueIdentifier()
        {
            var currentIdentifier = _updaterServiceParameters.UniqueIdentifier;
            var newIdentifier = _uniqueIdentifierManager.GetUniqueIdentifier();

            // Saved only when missing or different, case-insensitively, avoiding a rewrite on
            // every call.
            if (string.IsNullOrWhiteSpace(currentIdentifier) || !currentIdentifier.Equals(newIdentifier, StringComparison.InvariantCultureIgnoreCase))
            {
                _updaterServiceParameters.SaveUniqueIdentifier(newIdentifier);
            }
        }

        public bool DeleteGpackFolder(string token)
        {
            // The token is checked against a stored hash; only the files directly in the shared
            // gpack folder are deleted, subfolders are kept.
            if (Protection.ValidatePassword(token, GlobalConstants.GetDeleteGpackFolderHashedToken()))
            {
                _logger.TraceInformation(CommonResources.STE_LOG_DELETING_GPACK_FOLDER);

                // A missing folder still returns true, since only the token check decides the
                // result.
                if (Directory.Exists(_updaterServiceParameters.SharedGpackFolderPath))
                {
                    var di = new DirectoryInfo(_updaterServiceParameters.SharedGpackFolderPath);
                    var files = di.GetFiles();

                    foreach (var file in files)
                    {
                        _logger.TraceInformation(string.Format(CommonResources.STE_LOG_DELETING_GPACK_FOLDER_NAME, file.Name));
                        // This delete has no try of its own, so a failing file throws out of the
                        // method and files deleted before it stay deleted.
                        file.Delete();
                    }
                }
                return true;
            }

            _logger.TraceInformation(CommonResources.STE_LOG_FAILED_DELETE_GPACK_FOLDER);
            return false;
        }

        /// <summary>
        /// Sets the flag that HasInternet reads first, so every later connectivity check reports no
        /// internet until EnableInternet clears it.
        /// </summary>
        public bool DisableInternet(string token)
        {
            if (Protection.ValidatePassword(token, GlobalConstants.GetDisableInternetHashedToken()))
            {
                _logger.TraceInformation(CommonResources.STE_LOG_DISABLING_INTERNET);
                _internetCheckerSetting.InternetDisabled = true;
                return true;
            }

            _logger.TraceInformation(CommonResources.STE_LOG_FAILED_DISABLE_INTERNET);
            return false;
        }

        /// <summary>
        /// Clears the manual flag; each of the three token-guarded operations validates against its
        /// own stored hash.
        /// </summary>
        public bool EnableInternet(string token)
        {
            if (Protection.ValidatePassword(token, GlobalConstants.GetEnableInternetHashedToken()))
            {
                _logger.TraceInformation(CommonResources.STE_LOG_ENABLING_INTERNET);
                _internetCheckerSetting.InternetDisabled = false;
                return true;
            }

            _logger.TraceInformation(CommonResources.STE_LOG_FAILED_ENABLE_INTERNET);
            return false;
        }

        public DownloadSettings GetDownloadSettings()
        {
            return _updaterServiceParameters.DownloadSettings;
        }

        /// <summary>
        /// Returns null instead of throwing when LogManager fails; the stored overwrite flag is
        /// passed on to LogManager.
        /// </summary>
        public LogSettings GetLogSettings()
        {
            try
            {
                return LogManager.GetLogSettings(_updaterServiceParameters.OverwriteLogSettings);
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_FAILURE_GET_LOG_SETTINGS);
                return null;
            }
        }

        public DateTime? GetLatestSuccessfulLicenseRefresh()
        {
            return _updaterServiceParameters.LatestSuccessfulLicenseRefresh;
        }

        /// <summary>
        /// Recursive retry of GetUpgradedScLicense; returns the license text, or an empty string
        /// when every attempt failed or returned nothing.
        /// </summary>
        internal string TryGetUpgradedScLicense(UpgradeScLicenseRequest upgradeScLicenseRequest, int attemptNumber)
        {
            bool success;
            string licenseObtained = string.Empty;

            try
            {
                // Incremented before the call inside the try, so an attempt that throws still
                // counts.
                attemptNumber++;
                licenseObtained = GetUpgradedScLicense(upgradeScLicenseRequest);
                // A null or empty reply counts as failure and is retried the same way as an
                // exception.
                success = !string.IsNullOrEmpty(licenseObtained);
            }
            catch (Exception)
            {
                // Exceptions raised by the web service call itself were already logged by
                // GetUpgradedScLicense before it rethrew them.
                success = false;
            }

            // attemptNumber was already incremented, so starting from 0 gives at most
            // MaxNumberOfRetryToGetLicense calls in total (5 with the current value), with four
            // waits between them.
            if (attemptNumber < MaxNumberOfRetryToGetLicense && !success)
            {
                // Blocking wait of 20 seconds between attempts; this runs on the caller's thread,
                // so five failed attempts hold it for roughly 80 seconds of waiting plus the
                // request times.
                _waitHelper.WaitAsync(TimeSpan.FromSeconds(20)).GetAwaiter().GetResult();
                // Example with every call failing: attemptNumber reaches 1, 2, 3 and 4 with a wait
                // after each, then 5 fails the bound and the empty string is returned from that
                // frame.
                return TryGetUpgradedScLicense(upgradeScLicenseRequest, attemptNumber);
            }

            // Each recursive frame has its own local, so only the result of the last attempt
            // reaches the original caller.
            return licenseObtained;
        }

        /// <summary>
        /// Creates a web service client for this one request, logs its base address, and disposes
        /// it in the finally block once the request was made; errors are logged and rethrown for
        /// the retry loop.
        /// </summary>
        public string GetUpgradedScLicense(UpgradeScLicenseRequest upgradeScLicenseRequest)
        {
            var updateWebService = _updateWebServiceFactory.GetUpdateWebService();

            _logger.TraceInformation(CommonResources.STE_LOG_REQUESTING_LICENSE_BASE_ADDRESS, updateWebService.GetBaseUrl());

            try
            {
                return updateWebService.GetScUpgradedLicense(upgradeScLicenseRequest);
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_RETRIEVE_NEW_SC_LICENSE);
                throw;
            }
            finally
            {
                if (updateWebService != null)
                {
                    updateWebService.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes default values only when the settings file is absent, so existing host names,
        /// URLs and timeout are kept.
        /// </summary>
        public void CreateInternetCheckerSettingsIfNeeded()
        {
            if (!_internetCheckerSetting.DoesFileExist())
            {
                _internetCheckerSetting.SetDefaultValues();
            }
        }

        /// <summary>
        /// Both network services are built with the same options, so the ping and HTTP checks use
        /// the same decrypted web proxy; host names, URLs and timeout all come from the internet
        /// checker settings.
        /// </summary>
        public bool HasInternet()
        {
            // The manual disable flag wins over every real check.
            if (_internetCheckerSetting.InternetDisabled)
            {
                return false;
            }

            var networkServiceOptions = new NetworkServiceOptions();
            networkServiceOptions.WebProxy = _updaterServiceParameters.GetDecryptedWebProxy();

            var networkService = _networkServiceFactory.GetNetworkService(networkServiceOptions);
            bool hasInternet;

            try
            {
                // The timeout is passed to the ping only; the HTTP check below gets no timeout
                // argument from this method.
                hasInternet = networkService.Ping(_internetCheckerSetting.HostNames, _internetCheckerSetting.Timeout);
            }
            catch (Exception)
            {
                hasInternet = false;
            }

            // Ping comes first; HTTP checks, then the main server proxy, serve as fallbacks, and
            // any exception counts as no connection.
            if (hasInternet)
            {
                _logger.TraceDebug("Local internet connection detected");
                return true;
            }

            try
            {
                // A new network service is created for the HTTP check rather than reusing the one
                // that pinged.
                networkService = _networkServiceFactory.GetNetworkService(networkServiceOptions);
                if (networkService.HttpConnectionCheck(_internetCheckerSetting.Urls))
                {
                    _logger.TraceDebug("Local internet connection detected");
                    return true;
                }

                // With the main server as proxy, an active proxy counts as internet even when the
                // local checks fail.
                if (_masterGusParameters.UseMainAsProxy && _peerFinder.GetActiveProxy() != null)
                {
                    _logger.TraceDebug("Main proxy detected with active proxy");
                    return true;
                }

                _logger.TraceDebug("No internet connection detected");
                return false;
            }
            catch (Exception)
            {
                _logger.TraceDebug("No internet connection detected");
                return false;
            }
        }

        public bool IsBackgroundCheckDisabled()
        {
            return _updaterServiceParameters.IsBackgroundCheckDisabled;
        }

        public bool GetForceDisableBackgroundCheck()
        {
            return _updaterServiceParameters.ForceDisableBackgroundCheck;
        }

        /// <summary>
        /// Validates the token against its stored hash and changes no state; callers decide what
        /// access a true result grants.
        /// </summary>
        public bool IsCheckForUpdatesAllowed(string token)
        {
            return Protection.ValidatePassword(token, GlobalConstants.GetCheckForUpdatesHashedToken());
        }

        public bool IsGetUpdateServiceStateAllowed(string token)
        {
            return Protection.ValidatePassword(token, GlobalConstants.GetUpdateServiceStateHashedToken());
        }

        public bool IsLocalMachineOnly()
        {
            return _updaterServiceParameters.IsLocalMachineOnly;
        }

        /// <summary>
        /// Validates the plaintext against the stored hash; with no password set yet, an empty
        /// string validates.
        /// </summary>
        public bool IsPasswordValid(string password)
        {
            return Protection.ValidatePassword(password, _updaterServiceParameters.Password);
        }

        /// <summary>
        /// The password counts as set when an empty string no longer validates against the stored
        /// hash.
        /// </summary>
        public bool IsPasswordInitialized()
        {
            return !Protection.ValidatePassword(string.Empty, _updaterServiceParameters.Password);
        }

        /// <summary>
        /// Applies a full configuration request in a fixed order and collects per-area failures in
        /// the returned dictionary, keyed by TypeChange values; an empty dictionary means no area
        /// reported a failure.
        /// </summary>
        public Dictionary<int, string> SetConfiguration(GusConfiguration configuration, UpdateServiceState state)
        {
            var errors = new Dictionary<int, string>();

            // No change is applied unless the service is Idle; the busy error is keyed under
            // TypeChange.Disabled.
            if (state != UpdateServiceState.Idle)
            {
                errors.Add((int)TypeChange.Disabled, CommonResources.STE_SERVICE_BUSY);
                return errors;
            }

            // Read once and used both for the background-check switch and for the type branch
            // below.
            var gusType = GetGusType();

            // Runs for every type, before the type-specific branch, together with the service user
            // and the proxy.
            SetDisableBackgroundCheckValue(configuration, gusType, errors);
            ChangeGusServiceUser(configuration.GusServiceUserChange, errors);
            ChangeWebProxy(configuration.WebProxyChange, errors);

            // Secondaries may change only the main server address plus log and download folders;
            // remote access, peers and the password come from the main server.
            if (gusType == GusType.Slave)
            {
                // On a secondary the address is stored and, when it differs from the current one,
                // enrollment starts again; see SetMasterConnectionString.
                SetMasterConnectionString(configuration.MasterConnectionString);
                SaveOverwritableSettingsOnly(configuration, errors);
            }
            else
            {
                if (gusType == GusType.Standalone)
                {
                    // A standalone service also takes the address, and with a new address its
                    // enrollment state changes to searching.
                    SetMasterConnectionString(configuration.MasterConnectionString);
                }

                // A null IsLocalMachineOnly leaves remote access as it is.
                if (configuration.IsLocalMachineOnly.HasValue)
                {
                    UpdateIsLocalMachineOnly(configuration.IsLocalMachineOnly.Value, errors);
                }

                UpdatePeerConfiguration(configuration.PeerConfiguration, errors);
                // Log settings are applied before download settings and both before the password
                // change, so a password exception that propagates leaves them already saved.
                SetLogSettings(configuration.LogSettings, errors);
                SetDownloadSettings(configuration.DownloadSettings, errors);
                // Only these exception types become error entries; a PasswordPolicyException with
                // a violation not matched below propagates to the caller.
                try
                {
                    ChangeGusPassword(configuration.GusPasswordChange);
                }
                catch (WrongPasswordException)
                {
                    // Each password failure maps to its own message under the same
                    // TypeChange.GusPassword key; at most one is added per call, since
                    // ChangeGusPassword stops at the first failure.
                    errors.Add((int)TypeChange.GusPassword, CommonResources.STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_WRONG_PASSWORD);
                }
                catch (PasswordMismatchException)
                {
                    errors.Add((int)TypeChange.GusPassword, CommonResources.STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_NEWPASSWORD_MISMATCH);
                }
                catch (PasswordPolicyException exception) when (exception.PolicyViolations == PasswordPolicies.DifferentPassword)
                {
                    errors.Add((int)TypeChange.GusPassword, CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_USE_DIFFERENT_PASSWORD);
                }
                catch (PasswordPolicyException exception) when (exception.PolicyViolations == PasswordPolicies.ValidCharactersOnly)
                {
                    errors.Add((int)TypeChange.GusPassword, CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS);
                }
                catch (PasswordPolicyException exception) when (exception.PolicyViolations == PasswordPolicies.PasswordMinimumLength)
                {
                    errors.Add((int)TypeChange.GusPassword, CommonResources.STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH);
                }
            }

            return errors;
        }

        /// <summary>
        /// Only the collection policy is read from the additional information; other keys are
        /// ignored.
        /// </summary>
        public void ManageAdditionalInformation(IDictionary<string, string> additionalInformation)
        {
            ManageCollectionPolicyAdditionalInformation(additionalInformation);
        }

        /// <summary>
        /// Returns the store's success flag; the overload further down that takes errors turns
        /// false into an error entry.
        /// </summary>
        private bool UpdateForceDisableBackgroundCheck(bool forceDisableBackgroundCheck)
        {
            return _updaterServiceParameters.SaveForceDisableBackgroundCheck(forceDisableBackgroundCheck);
        }

        public bool UpdateIsBackgroundCheckDisabled(bool isBackgroundCheckDisabled)
        {
            return _updaterServiceParameters.SaveIsBackgroundCheckDisabled(isBackgroundCheckDisabled);
        }

        private bool UpdateIsLocalMachineOnly(bool isLocalMachineOnly)
        {
            return _updaterServiceParameters.SaveIsLocalMachineOnly(isLocalMachineOnly);
        }

        private bool UpdatePeerConfigurations(List<PeerConfiguration> peerConfigurations)
        {
            // Throws if peerConfigurations is null; the caller in SetConfiguration passes it
            // through unchecked.
            var peerConfigurationList = peerConfigurations.ToList();

            // Entries without an identifier are dropped from the copy; iterating the original
            // while removing from the copy avoids changing the enumerated list.
            foreach (var peerConfiguration in peerConfigurations.Where(peerConfiguration => string.IsNullOrEmpty(peerConfiguration.Identifier)))
            {
                // Example: identifiers "a", "" and null give a saved list holding only the "a"
                // entry.
                peerConfigurationList.Remove(peerConfiguration);
            }

            return _updaterServiceParameters.SavePeerConfigurations(peerConfigurationList);
        }

        private void UpdateLatestSuccessfulLicenseRefresh(DateTime latestLicenseRefreshUtc)
        {
            _updaterServiceParameters.SaveLatestSuccessfulLicenseRefresh(latestLicenseRefreshUtc);
        }

        /// <summary>
        /// refreshTimestamp is forwarded unchanged to the store; the caller below passes true.
        /// </summary>
        private void UpdateCollectionPolicy(CollectionPolicy collectionPolicy, bool refreshTimestamp)
        {
            _updaterServiceParameters.SaveCollectionPolicy(collectionPolicy, refreshTimestamp);
        }

        /// <summary>
        /// Runs the synchronous system-information update on a task created by StartNew; awaiting
        /// it rethrows any exception from SetSystemInformation.
        /// </summary>
        public async Task RefreshSystemInformation()
        {
            await Task.Factory.StartNew(() =>
            {
                GetSecurityCenterSystemInfoManager().SetSystemInformation();
            });
        }

        /// <summary>
        /// Clearing the token here is the same action taken when the SC mode changes or a pushed
        /// system id or policy differs.
        /// </summary>
        public void RefreshOnlineToken()
        {
            _updateWebServiceFactory.ResetToken();
        }

        /// <summary>
        /// Runs on a task created by StartNew; exceptions raised after the client was created are
        /// caught inside and recorded as a LicenseRefresh diagnostic, so the returned task
        /// completes normally for those.
        /// </summary>
        public async Task RefreshLicense()
        {
            await Task.Factory.StartNew(() =>
            {
                using (var updateWebService = _updateWebServiceFactory.GetUpdateWebService())
                {
                    try
                    {
                        _logger.TraceInformation(CommonResources.STE_LOG_REFRESHING_LICENSE_BASE_ADDRESS, updateWebService.GetBaseUrl());

                        // Only a main server with a currently valid license refreshes; otherwise
                        // the method ends without setting a diagnostic.
                        if (IsRefreshLicenseAllowed())
                        {
                            var serverAdmin = GetServerAdminOrDefault();

                            // A missing validation key or installed version only logs and sets no
                            // diagnostic, unlike the failure branches below.
                            if (!string.IsNullOrWhiteSpace(serverAdmin?.ValidationKey) && serverAdmin.InstalledVersion != null)
                            {
                                // SystemIdInformation is read without a null check; a missing
                                // value throws here and ends in the general catch as an Error
                                // diagnostic.
                                var refreshScLicenseRequest = new RefreshScLicenseRequest
                                {
                                    SystemId = _updaterServiceParameters.SystemIdInformation.SystemId,
                                    ValidationKey = serverAdmin.ValidationKey,
                                    InstalledVersion = serverAdmin.InstalledVersion
                                };

                                var refreshedLicense = updateWebService.GetScRefreshedLicense(refreshScLicenseRequest);

                                if (!string.IsNullOrWhiteSpace(refreshedLicense))
                                {
                                    // Versions before 5.5 skip REST validation and the license is
                                    // pushed as received.
                                    if (SkipRestLicenseValidation(serverAdmin.InstalledVersion) || _scRestManager.IsLicenseValidOrDefault(refreshedLicense))
                                    {
                                        _logger.TraceInformation(CommonResources.STE_LOG_PUSHING_NEW_LICENSE);

                                        // Pushed for the installed version, whereas
                                        // ActivateSecurityCenter pushes for the target version of
                                        // the gpack item.
                                        if (_scRestManager.TrySetNewLicense(refreshedLicense, serverAdmin.InstalledVersion))
                                        {
                                            UpdateLatestSuccessfulLicenseRefresh(DateTime.UtcNow);
                                            _logger.TraceInformation(CommonResources.STE_LOG_LICENSE_SET_SUCCESSFULLY);
                                            // Information selects the success message; details end
                                            // up empty because neither details nor an exception is
                                            // passed.
                                            SetRefreshLicenseDiagnostic(DiagnosticType.Information);
                                        }
                                        else
                                        {
                                            _logger.TraceInformation(CommonResources.STE_LOG_FAILED_TO_PUSH_LICENSE);
                                            SetRefreshLicenseDiagnostic(DiagnosticType.Error, CommonResources.STE_LOG_FAILED_TO_PUSH_LICENSE);
                                        }
                                    }
                                    else
                                    {
                                        _logger.TraceInformation(CommonResources.STE_LOG_RETRIEVED_LICENSE_INVALID);
                                        SetRefreshLicenseDiagnostic(DiagnosticType.Error, CommonResources.STE_LOG_RETRIEVED_LICENSE_INVALID);
                                    }
                                }
                                else
                                {
                                    _logger.TraceInformation(CommonResources.STE_LOG_DID_NOT_REFRESH_LICENSE);
                                    SetRefreshLicenseDiagnostic(DiagnosticType.Error, CommonResources.STE_LOG_DID_NOT_REFRESH_LICENSE);
                                }
                            }
                            else
                            {
                                _logger.TraceInformation(CommonResources.STE_LOG_SERVER_ADMIN_INFORMATION_INVALID);
                            }
                        }
                    }
                    catch (LicenseRefreshNotNeededException refreshLicenseException)
                    {
                        // These two exception types are recorded as Information, meaning no
                        // refresh happened but nothing failed; C# requires them to come before the
                        // general Exception catch.
                        SetRefreshLicenseDiagnostic(DiagnosticType.Information, CommonResources.STE_LOG_LICENSE_DID_NOT_REFRESH, refreshLicenseException);
                        _logger.TraceInformation(refreshLicenseException, CommonResources.STE_LOG_LICENSE_DID_NOT_REFRESH);
                    }
                    catch (LicenseRefreshNotSupported refreshLicenseException)
                    {
                        SetRefreshLicenseDiagnostic(DiagnosticType.Information, CommonResources.STE_LOG_LICENSE_DID_NOT_REFRESH, refreshLicenseException);
                        _logger.TraceInformation(refreshLicenseException, CommonResources.STE_LOG_LICENSE_DID_NOT_REFRESH);
                    }
                    catch (Exception exception)
                    {
                        _logger.TraceInformation(exception, CommonResources.STE_LOG_LICENSE_DID_NOT_REFRESH);
                        SetRefreshLicenseDiagnostic(DiagnosticType.Error, CommonResources.STE_LOG_LICENSE_DID_NOT_REFRESH, exception);
                    }
                }
            });
        }

        /// <summary>
        /// Runs the Windows shutdown command with the given delay in seconds and then arms the
        /// failure timer.
        /// </summary>
        public void RestartSystem(int timeBeforeRestart = 0)
        {
            // Example: the default 0 runs "Shutdown /r /t 0", an immediate restart.
            var exitCode = _processManager.StartProcess("Shutdown", $"/r /t {timeBeforeRestart}", -1, true);
            // The exit code is only logged and does not change what follows.
            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_RESTART_SYSTEM_TERMINATED_EXIT_CODE, exitCode));
            // The timer is started after the shutdown command; if the machine really reboots it
            // never elapses, otherwise RestartSystemFailed is raised after 10 minutes.
            SystemRestartTimer.Start();
        }

        public SecurityCenterMode GetSecurityCenterMode()
        {
            return _updaterServiceParameters.CurrentSecurityCenterMode;
        }

        /// <summary>
        /// The flag is passed through; if the manager then raises SecurityCenterModeChanged, the
        /// handler above resets the online token.
        /// </summary>
        public void SetSecurityCenterMode(bool refreshSecurityCenterVersion = false)
        {
            _securityCenterModeManager.SetSecurityCenterMode(refreshSecurityCenterVersion);
        }

        /// <summary>
        /// Applies a download folder change from SetConfiguration; it never throws to the caller,
        /// and both a missing folder and an exception are recorded under
        /// TypeChange.DownloadSettings.
        /// </summary>
        public void SetDownloadSettings(DownloadSettings downloadSettings, Dictionary<int, string> errors)
        {
            try
            {
                // The current settings are read before any save so the old path is still known for
                // the comparison and the cleanup.
                var currentDownloadSettings = _updaterServiceParameters.DownloadSettings;
                var oldDownloadPath = currentDownloadSettings.DownloadPath;

                // Same path, case-insensitively: the settings are saved without a folder check,
                // cleanup or Web API restart. Throws if downloadSettings or its path is null,
                // which the catch reports as an error.
                if (downloadSettings.DownloadPath.Equals(oldDownloadPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    _updaterServiceParameters.SaveDownloadSettings(downloadSettings);
                    return;
                }

                // A missing new folder adds an error and saves nothing, so the old path stays in
                // use.
                if (!Directory.Exists(downloadSettings.DownloadPath))
                {
                    errors.Add((int)TypeChange.DownloadSettings, CommonResources.STE_DOWNLOAD_FOLDER_DOES_NOT_EXIST);
                    return;
                }

                // The old folder is cleaned and a Web API restart scheduled only when the save
                // succeeded.
                if (_updaterServiceParameters.SaveDownloadSettings(downloadSettings))
                {
                    // Cleanup runs synchronously on the calling thread before the Web API restart
                    // is scheduled.
                    DeleteOldDownloadPath(oldDownloadPath);

                    _settingSchedulerWrapper.SetRestartWebApiSchedule();
                }
            }
            catch (Exception exception)
            {
                errors.Add((int)TypeChange.DownloadSettings, CommonResources.STE_FAILED_TO_SET_DOWNLOAD_PATH);
                _logger.TraceError(exception, string.Format(CommonResources.STE_LOG_FAILED_CHANGE_DOWNLOAD_FOLDER, downloadSettings?.DownloadPath));
            }
        }

        /// <summary>
        /// Applies new log settings, persists them and schedules a folder move when the path
        /// changes; also reached through SaveOverwritableSettingsOnly for a secondary.
        /// </summary>
        public virtual void SetLogSettings(LogSettings logSettings, Dictionary<int, string> errors)
        {
            try
            {
                // The target folder must already exist; this method does not create it.
                if (!Directory.Exists(logSettings.LogPath))
                {
                    errors.Add((int)TypeChange.LogsSettings, CommonResources.STE_LOGS_FOLDER_DOES_NOT_EXIST);
                    return;
                }

                // Read before LogManager.SetSettings so the old path is still known for the
                // scheduled move; GetLogSettings may return null, in which case the catch records
                // an error.
                var currentLogSettings = GetLogSettings();
                // The machine name always becomes the prefix, overriding whatever the caller sent.
                logSettings.Prefix = Environment.MachineName;
                // The new settings take effect in LogManager before they are persisted, so a save
                // that throws below leaves the running log settings already changed.
                LogManager.SetSettings(logSettings);
                _updaterServiceParameters.SaveLogsOverwriteSetting(logSettings.OverwriteSettings);
                _updaterServiceParameters.SaveLogInformation(new LogInformation(logSettings));

                // Example: an old folder named Logs and a new one named logs at the same location
                // compare equal, so no move is scheduled; a different folder schedules a move of
                // the existing log files.
                if (!currentLogSettings.LogPath.Equals(logSettings.LogPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    _settingSchedulerWrapper.SetMoveLogsFolderSchedule(currentLogSettings.LogPath, logSettings.LogPath);
                }
            }
            catch (Exception exception)
            {
                errors.Add((int)TypeChange.LogsSettings, CommonResources.STE_FAILURE_SET_LOG_SETTINGS);
                _logger.TraceError(exception, string.Format(CommonResources.STE_LOG_FAILED_CHANGE_LOG_SETTINGS, logSettings.LogPath));
            }
        }

        /// <summary>
        /// Decides from the installed SC version, ignoring the revision, whether to create the new
        /// shortcuts or remove them; any exception is logged, not thrown.
        /// </summary>
        public void TryFixGusShortcut()
        {
            try
            {
                var lantedorUpdatableSoftwareVersions = _installedSoftwareManager.GetLantedorUpdatableSoftwareVersions();
                if (lantedorUpdatableSoftwareVersions.ContainsKey(InstalledSoftwareType.SecurityCenter)
                    && lantedorUpdatableSoftwareVersions[InstalledSoftwareType.SecurityCenter] != null)
                {
                    var version = lantedorUpdatableSoftwareVersions[InstalledSoftwareType.SecurityCenter];
                    if (IsFiveSixGAOrCU(version))
                    {
                        FixGusShortcut();
                    }
                    else if (IsGreaterThanFiveSixGA(version))
                    {
                        UnfixGusShortcut();
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_FIX_GUS_SHORTCUT);
            }
        }

        /// <summary>
        /// Null means the installer gave no choice, and nothing is changed.
        /// </summary>
        public void SetCheckForUpdatesFromInstallation(bool? allowCheckForUpdates)
        {
            if (allowCheckForUpdates != null)
            {
                // A force-disable set through configuration overrides the installer's choice.
                if (_updaterServiceParameters.ForceDisableBackgroundCheck)
                {
                    _logger.TraceInformation(CommonResources.STE_LOG_FORCE_DISABLED_BACKGROUND_CHECK_PREVENTS_TO_SET_VALUE);
                    return;
                }

                // The installer's allow flag is inverted into the stored disable flag; example:
                // false stores true.
                var disableCheckForUpdates = !allowCheckForUpdates.Value;
                _logger.TraceInformation(CommonResources.STE_LOG_SC_INSTALLATION_CHANGE_DISABLE_BACKGROUND_CHECK, disableCheckForUpdates);
                _updaterServiceParameters.SaveIsBackgroundCheckDisabled(disableCheckForUpdates);
            }
        }

        public void SetCollectionPolicy(int? collectionPolicy)
        {
            if (collectionPolicy != null)
            {
                // Undefined numbers only log a warning and keep the current policy.
                if (Enum.IsDefined(typeof(CollectionPolicy), collectionPolicy.Value))
                {
                    var collectionPolicyValue = (CollectionPolicy)collectionPolicy.Value;
                    _logger.TraceInformation(CommonResources.STE_LOG_SC_INSTALLATION_CHANGE_COLLECTION_POLICY, collectionPolicyValue);
                    // Passes true for refreshTimestamp, as the other collection-policy saves in
                    // this class do.
                    _updaterServiceParameters.SaveCollectionPolicy(collectionPolicyValue, true);
                }
                else
                {
                    _logger.TraceWarning(CommonResources.STE_LOG_SC_INSTALLATION_INVALID_COLLECTION_POLICY, collectionPolicy);
                }
            }
        }

        /// <summary>
        /// Falls back to ImmediateUpdate for null, non-numeric or undefined values.
        /// </summary>
        public SignalRConnectionType GetSignalRConnectionType(string connectionType)
        {
            try
            {
                var intConnectionType = 0;
                // Example: "2" returns value 2 when that value is defined; "abc" or null fails
                // TryParse and falls through to ImmediateUpdate.
                if (int.TryParse(connectionType, out intConnectionType))
                {
                    if (Enum.IsDefined(typeof(SignalRConnectionType), intConnectionType))
                    {
                        return (SignalRConnectionType)intConnectionType;
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_PARSE_SIGNAL_R_CONNECTION_TYPE);
            }

            return SignalRConnectionType.ImmediateUpdate;
        }

        /// <summary>
        /// Any exception from the credential check, such as wrong credentials, becomes false, so
        /// callers treat it as a non-admin user.
        /// </summary>
        public bool IsUserAdminOrDefault(string userName, string password)
        {
            try
            {
                return _credentialsHelper.IsUserAdmin(userName, password);
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Failed to validate admin user. This could be because of invalid credentials.");
                return false;
            }
        }

        /// <summary>
        /// Builds the simplified settings view by inverting the stored disable flags; the port is
        /// read from the main-server parameters whatever the service type.
        /// </summary>
        public Settings GetSettings()
        {
            return new Settings
            {
                SecurityCenterRestPort = _masterGusParameters.ServerAdminEndpoint.Port,
                DownloadFolderPath = _updaterServiceParameters.DownloadSettings.DownloadPath,
                EnableAutomaticUpdates = !_updaterServiceParameters.IsBackgroundCheckDisabled,
                EnableRemoteAccess = !_updaterServiceParameters.IsLocalMachineOnly
            };
        }

        /// <summary>
        /// Saves each setting in turn, skipping values that are unchanged, and returns the settings
        /// read back from the store rather than the input.
        /// </summary>
        public Settings SaveSettings(Settings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // All validation runs before any save; a failure part way through the saves still
            // leaves the earlier ones applied.
            EnsureSettingsAreValid(settings);
            // Throws a plain Exception if the store rejects a changed path, even though validation
            // already passed.
            SaveDownloadFolderPath(settings.DownloadFolderPath);
            var isBackgroundCheckDisabled = !settings.EnableAutomaticUpdates;
            // The write is skipped when the stored value already matches, and on a secondary with
            // force-disable the request is dropped.
            SaveIsBackgroundCheckDisabled(isBackgroundCheckDisabled);
            var isLocalMachineOnly = !settings.EnableRemoteAccess;
            SaveIsLocalMachineOnly(isLocalMachineOnly);

            // The REST port is saved only on a main server, matching the check in
            // EnsureSettingsAreValid.
            if (GetGusType() == GusType.Master)
            {
                SaveServerAdminEndpointPort(settings.SecurityCenterRestPort);
            }

            // Reading back shows the caller what was actually stored; example: on a secondary with
            // force-disable, a request to enable automatic updates comes back still disabled.
            return GetSettings();
        }

        /// <summary>
        /// Null when no custom service user is stored; a null parameters object also yields null
        /// through the ?. chain.
        /// </summary>
        public ServiceUser GetServiceUser()
        {
            if (_updaterServiceParameters?.GusServiceUserCredentials?.Username == null)
            {
                return null;
            }

            return new ServiceUser { User = _updaterServiceParameters.GusServiceUserCredentials.Username };
        }

        /// <summary>
        /// Validation throws ArgumentNullException or ValidationException code 1 before anything is
        /// stored; unlike ChangeGusServiceUser, failures here are exceptions rather than error
        /// entries.
        /// </summary>
        public ServiceUser SaveServiceUser(NewServiceUser serviceUser)
        {
            EnsureServiceUserIsValid(serviceUser);

            var gusServiceUserCredentials = new GusServiceUserCredentials
            {
                Username = serviceUser.Username,
                Key = Protection.WindowsProtect(
                    serviceUser.Password,
                    DataProtectionScope.LocalMachine,
                    "<PROTECTION_ENTROPY>")
            };

            _updaterServiceParameters.SaveGusServiceUserCredentials(gusServiceUserCredentials);

            // Returns the username read back from the store, not the one from the request.
            return GetServiceUser();
        }

        public bool DeleteServiceUser()
        {
            // Returns false when no custom service user was configured, so deleting twice reports
            // that nothing was removed.
            if (GetServiceUser() == null)
            {
                return false;
            }

            _updaterServiceParameters.SaveGusServiceUserCredentials(null);

            return true;
        }

        private void EnsureServiceUserIsValid(NewServiceUser serviceUser)
        {
            if (serviceUser == null)
            {
                throw new ArgumentNullException(nameof(serviceUser));
            }

            // IsUserAdminOrDefault swallows errors, so credentials that cannot be checked and a
            // non-admin user lead to the same ValidationException.
            if (!IsUserAdminOrDefault(serviceUser.Username, serviceUser.Password))
            {
                throw new ValidationException(1, "Invalid service user. Ensure that the credentials are correct and the user is admin.");
            }
        }

        private void SaveDownloadFolderPath(string downloadFolderPath)
        {
            var downloadSettings = _updaterServiceParameters.DownloadSettings;
            // An unchanged path returns early, so an identical save causes no cleanup and no Web
            // API restart.
            if (downloadSettings.DownloadPath.Equals(downloadFolderPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            var oldDownloadPath = downloadSettings.DownloadPath;
            // Only DownloadPath is changed on the object read above, so its other fields are saved
            // as they were.
            downloadSettings.DownloadPath = downloadFolderPath;

            if (_updaterServiceParameters.SaveDownloadSettings(downloadSettings))
            {
                DeleteOldDownloadPath(oldDownloadPath);

                _settingSchedulerWrapper.SetRestartWebApiSchedule();
            }
            else
            {
                // Unlike SetDownloadSettings, a failed save here throws instead of adding an error
                // entry.
                throw new Exception("Unable to save download settings.");
            }
        }

        /// <summary>
        /// Skips the write when unchanged; the store's success flag is ignored here, unlike the
        /// errors-based path in SetConfiguration.
        /// </summary>
        private void SaveIsLocalMachineOnly(bool isLocalMachineOnly)
        {
            if (_updaterServiceParameters.IsLocalMachineOnly == isLocalMachineOnly)
            {
                return;
            }

            _updaterServiceParameters.SaveIsLocalMachineOnly(isLocalMachineOnly);
        }

        /// <summary>
        /// Compares with the current endpoint port first; a change is handed to the REST manager,
        /// and a false return throws.
        /// </summary>
        private void SaveServerAdminEndpointPort(int port)
        {
            if (_masterGusParameters.ServerAdminEndpoint.Port == port)
            {
                return;
            }

            if (!_scRestManager.SaveServerAdminEndpointPort(port))
            {
                throw new Exception("Unable to change Security Center rest port.");
            }
        }

        private void SaveIsBackgroundCheckDisabled(bool isBackgroundCheckDisabled)
        {
            // No write happens when the value is unchanged; on a secondary with force-disable set
            // the request is silently ignored.
            if (_updaterServiceParameters.IsBackgroundCheckDisabled == isBackgroundCheckDisabled)
            {
                return;
            }

            var gusType = GetGusType();

            var isForceDisable = _updaterServiceParameters.ForceDisableBackgroundCheck;
            if (gusType == GusType.Slave)
            {
                if (!isForceDisable)
                {
                    _updaterServiceParameters.SaveIsBackgroundCheckDisabled(isBackgroundCheckDisabled);
                }
            }
            else
            {
                _updaterServiceParameters.SaveIsBackgroundCheckDisabled(isBackgroundCheckDisabled);
            }
        }

        /// <summary>
        /// Validation codes: 1 for the download folder, 2 for a non-positive port, 3 for an
        /// unreachable endpoint; the two port checks apply to a main server only.
        /// </summary>
        private void EnsureSettingsAreValid(Settings settings)
        {
            // Example: a whitespace-only path fails before the existence check is made; an
            // existing folder passes.
            if (string.IsNullOrWhiteSpace(settings.DownloadFolderPath) || !Directory.Exists(settings.DownloadFolderPath))
            {
                throw new ValidationException(1, "Invalid download folder path.");
            }

            if (GetGusType() == GusType.Master)
            {
                // Only positive ports pass, and the endpoint must answer on that port before it is
                // saved.
                if (settings.SecurityCenterRestPort <= 0)
                {
                    throw new ValidationException(2, "Invalid Security Center rest port.");
                }

                // Makes a live call to the REST endpoint on the requested port during validation,
                // before anything is saved.
                if (_scRestManager.GetActiveServerAdminEndpoint(settings.SecurityCenterRestPort) == null)
                {
                    throw new ValidationException(3, "Unable to reach Security Center REST endpoint.");
                }
            }
        }

        /// <summary>
        /// Builds the configuration view for a secondary; LogSettings is null when GetLogSettings
        /// fails.
        /// </summary>
        public GusConfiguration GetSlaveConfiguration()
        {
            List<PeerConfiguration> peerConfigurations;
            // When the main server is used as proxy, peers come from its server addresses rather
            // than the locally stored list.
            if (_masterGusParameters.UseMainAsProxy)
            {
                // Each server address is turned into a peer entry by the mapping helper.
                peerConfigurations = _masterGusParameters.ServerAddresses
                    .Select(x => _mappingHelper.Map<ServerAddress, PeerConfiguration>(x)).ToList();
            }
            else
            {
                peerConfigurations = _updaterServiceParameters.PeerConfigurations;
            }

            return new GusConfiguration
            {
                DownloadSettings = _updaterServiceParameters.DownloadSettings,
                IsBackgroundCheckDisabled = _updaterServiceParameters.IsBackgroundCheckDisabled,
                IsLocalMachineOnly = _updaterServiceParameters.IsLocalMachineOnly,
                LogSettings = GetLogSettings(),
                PeerConfiguration = peerConfigurations,
                ForceDisableBackgroundCheck = _updaterServiceParameters.ForceDisableBackgroundCheck
            };
        }

        public GusType GetGusType()
        {
            return _gusTypeManager.GetGusType();
        }

        /// <summary>
        /// Applies a configuration pushed by the main server: system id, policy, background-check
        /// and remote-access flags are overwritten, folders change only when not overridden
        /// locally, and the peer list and password are replaced; a null configuration changes
        /// nothing.
        /// </summary>
        public void SetSlaveConfiguration(MasterConfiguration masterConfiguration)
        {
            if (masterConfiguration == null)
            {
                return;
            }

            // Captured before any save so that RefreshOnlineTokenIfNeeded can compare the system
            // id and collection policy before and after.
            var previousSystemInfo = GetSecurityCenterSystemInfo();
            _updaterServiceParameters.SaveSystemIdInformation(masterConfiguration.SystemId, true);
            _updaterServiceParameters.SaveCollectionPolicy(masterConfiguration.CollectionPolicy, true);

            // These two flags are written without the force-disable or secondary checks used by
            // SaveIsBackgroundCheckDisabled, so the main server's values apply as pushed.
            _updaterServiceParameters.SaveIsBackgroundCheckDisabled(masterConfiguration.DisableAutoUpdate);
            // DisableWebInterfaceExternally is stored as the local-machine-only flag.
            _updaterServiceParameters.SaveIsLocalMachineOnly(masterConfiguration.DisableWebInterfaceExternally);

            var downloadConfiguration = masterConfiguration.DownloadConfiguration;
            // Settings pushed from the main server apply only when the local overwrite flag is off
            // and the pushed folder exists here.
            if (!_updaterServiceParameters.DownloadSettings.OverwriteSettings && downloadConfiguration != null && Directory.Exists(downloadConfiguration.Path))
            {
                // Read before the save so the old path is still available for the comparison and
                // cleanup below.
                var currentDownloadSettings = _updaterServiceParameters.DownloadSettings;

                var downloadSettings = new DownloadSettings
                {
                    DownloadPath = downloadConfiguration.Path,
                    OverwriteSettings = false
                };

                // Saved before the old path is cleaned, so a failure while deleting never leaves
                // the service pointing at the deleted folder.
                _updaterServiceParameters.SaveDownloadSettings(downloadSettings);

                // Example: a pushed path equal to the current one except for letter case saves the
                // settings but neither deletes files nor schedules a restart.
                if (!currentDownloadSettings.DownloadPath.Equals(downloadSettings.DownloadPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    DeleteOldDownloadPath(currentDownloadSettings.DownloadPath);

                    _settingSchedulerWrapper.SetRestartWebApiSchedule();
                }
            }

            var logsConfiguration = masterConfiguration.LogConfiguration;
            // Log settings follow the same rule: the local overwrite flag blocks them, and so does
            // a missing folder.
            if (!_updaterServiceParameters.OverwriteLogSettings && logsConfiguration != null && Directory.Exists(logsConfiguration.Path))
            {
                var currentLogSettings = GetLogSettings();
                // Unlike SetLogSettings, the overwrite setting is not saved here and
                // OverwriteSettings is set to false.
                var logSettings = new LogSettings
                {
                    LogPath = logsConfiguration.Path,
                    RetentionPeriod = logsConfiguration.RetentionDays,
                    OverwriteSettings = false,
                    Prefix = Environment.MachineName
                };
                LogManager.SetSettings(logSettings);
                _updaterServiceParameters.SaveLogInformation(new LogInformation(logSettings));

                if (!currentLogSettings.LogPath.Equals(logSettings.LogPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    _settingSchedulerWrapper.SetMoveLogsFolderSchedule(currentLogSettings.LogPath, logSettings.LogPath);
                }
            }

            // The peer list is always replaced; a null proxy list from the main server clears all
            // peers.
            var proxyConfiguration = new List<PeerConfiguration>();
            var peerConfigurations = masterConfiguration.Proxies;
            if (peerConfigurations != null)
            {
                // Each proxy gives only its address as identifier; empty addresses are kept,
                // unlike UpdatePeerConfigurations, which drops them.
                proxyConfiguration.AddRange(peerConfigurations.Select(x => new PeerConfiguration
                {
                    Identifier = x.Address
                }).ToList());
            }

            _updaterServiceParameters.SavePeerConfigurations(proxyConfiguration);
            // The main server's hash is stored directly, so a secondary always ends up with the
            // main server's service password.
            _updaterServiceParameters.SaveGusPassword(masterConfiguration.HashedPassword);

            // Read again after all saves so the comparison sees the values now stored.
            var updatedSystemInfo = GetSecurityCenterSystemInfo();
            RefreshOnlineTokenIfNeeded(previousSystemInfo, updatedSystemInfo);
        }

        /// <summary>
        /// Path taken by a secondary in SetConfiguration: log settings first, then download
        /// settings, each adding failures under its own key.
        /// </summary>
        protected internal virtual void SaveOverwritableSettingsOnly(GusConfiguration configuration, Dictionary<int, string> errors)
        {
            SetLogSettings(configuration.LogSettings, errors);
            SetDownloadSettings(configuration.DownloadSettings, errors);
        }

        private void InvokeLocalMachineInformationChanged(LocalMachineInformation oldLocalMachineInformation)
        {
            LocalMachineInformationChanged?.Invoke(this, oldLocalMachineInformation);
        }

        /// <summary>
        /// Information selects the success message and any other type the failure message; the code
        /// is LicenseRefresh on every call.
        /// </summary>
        private void SetRefreshLicenseDiagnostic(DiagnosticType diagnosticType, string details = null, Exception ex = null)
        {
            var message = diagnosticType == DiagnosticType.Information
                ? CommonResources.STE_DIAGNOSTICS_LICENSE_REFRESH_SUCCESS
                : CommonResources.STE_DIAGNOSTICS_LICENSE_REFRESH_FAILED;
            // Example: details "X" with an exception message "Y" gives "X : Y"; with no details
            // only the exception message remains, and with neither the result is an empty string.
            var formattedDetails = (string.IsNullOrWhiteSpace(details) ? string.Empty : details + " : ") + ex?.Message;
            _diagnosticManager.SetDiagnostic(
                new DiagnosticEntry
                {
                    Type = diagnosticType,
                    Code = DiagnosticCode.LicenseRefresh,
                    Message = message,
                    Details = formattedDetails
                });
        }

        /// <summary>
        /// A new manager is created on every call; no instance is kept in this class.
        /// </summary>
        private ISecurityCenterSystemInfoManager GetSecurityCenterSystemInfoManager()
        {
            return _securityCenterSystemInfoManagerResolver.Create();
        }

        /// <summary>
        /// A GusType outside the three listed cases changes no background-check setting.
        /// </summary>
        internal void SetDisableBackgroundCheckValue(GusConfiguration configuration, GusType gusType, Dictionary<int, string> errors)
        {
            switch (gusType)
            {
                case GusType.Master:
                    SetLocalDisableBackgroundCheckMaster(configuration, errors);
                    break;
                case GusType.Slave:
                    SetLocalDisableBackgroundCheckSlave(configuration, errors);
                    break;
                case GusType.Standalone:
                    SetLocalDisableBackgroundCheckStandalone(configuration, errors);
                    break;
            }
        }

        /// <summary>
        /// The plain flag is written first, so with IsBackgroundCheckDisabled false and
        /// ForceDisableBackgroundCheck true, the flag is written false and then true.
        /// </summary>
        private void SetLocalDisableBackgroundCheckMaster(GusConfiguration configuration, Dictionary<int, string> errors)
        {
            if (configuration.IsBackgroundCheckDisabled.HasValue)
            {
                UpdateIsBackgroundCheckDisabled(configuration.IsBackgroundCheckDisabled.Value, errors);
            }
            if (configuration.ForceDisableBackgroundCheck.HasValue)
            {
                // Forcing disable also switches background checks off; clearing the force flag
                // does not turn them back on.
                UpdateForceDisableBackgroundCheck(configuration.ForceDisableBackgroundCheck.Value, errors);
                if (configuration.ForceDisableBackgroundCheck.Value)
                {
                    UpdateIsBackgroundCheckDisabled(true, errors);
                }
            }
        }

        /// <summary>
        /// A standalone service ignores ForceDisableBackgroundCheck in the request.
        /// </summary>
        private void SetLocalDisableBackgroundCheckStandalone(GusConfiguration configuration, Dictionary<int, string> errors)
        {
            if (configuration.IsBackgroundCheckDisabled.HasValue)
            {
                UpdateIsBackgroundCheckDisabled(configuration.IsBackgroundCheckDisabled.Value, errors);
            }
        }

        private void SetLocalDisableBackgroundCheckSlave(GusConfiguration configuration, Dictionary<int, string> errors)
        {
            // On a secondary a force-disable flag, set from the main server, blocks any local
            // change to background checking.
            if (!_updaterServiceParameters.ForceDisableBackgroundCheck)
            {
                if (configuration.IsBackgroundCheckDisabled.HasValue)
                {
                    UpdateIsBackgroundCheckDisabled(configuration.IsBackgroundCheckDisabled.Value, errors);
                }
            }
        }

        /// <summary>
        /// Finds the newest matching installed display name, then makes sure the new shortcut
        /// exists before hiding or deleting the old ones.
        /// </summary>
        private void FixGusShortcut()
        {
            // The pattern accepts a product display name ending in a major.minor number, with an
            // optional LTS suffix and surrounding spaces.
            var latestProductDisplayName = _registryManager.GetLatestProductNameByProductNameRegex("^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)*(\\s+LTS)?(\\s)*$");

            var newShortcutLinkPath = GetNewGusShortcutFileInStartMenu(latestProductDisplayName);
            // Old shortcuts are hidden only once the new one exists, either already present or
            // just created, so the user is never left without a shortcut.
            if (!File.Exists(newShortcutLinkPath))
            {
                if (CreateNewShortcutFiles(latestProductDisplayName))
                {
                    HideOldShortcutFiles(latestProductDisplayName);
                }
            }
            else
            {
                HideOldShortcutFiles(latestProductDisplayName);
            }
        }

        private void HideOldShortcutFiles(string latestDisplayName)
        {
            // HideFile returns false for a missing file, so an already removed shortcut is not
            // treated as an error.
            HideFile(GetOldShortcutFileInInstallationDirectory(latestDisplayName));
            // The installation-folder shortcut is only hidden, while the Start menu link is
            // deleted.
            DeleteFile(GetOldShortcutLinkFileInStartMenu(latestDisplayName));
        }

        /// <summary>
        /// Removes the new-style shortcuts from the locations of the fixed 5.6 display name; each
        /// deletion is skipped when its file is absent.
        /// </summary>
        private void UnfixGusShortcut()
        {
            var latestDisplayName = $"Lantedor Security Center {"5.6"}";

            var oldShortcutLinkPath = GetNewGusShortcutFileInStartMenu(latestDisplayName);
            var oldShortcutFilePath = GetNewGusShortcutFileInInstallationDirectory(latestDisplayName);

            if (File.Exists(oldShortcutLinkPath))
            {
                DeleteFile(oldShortcutLinkPath);
            }

            if (File.Exists(oldShortcutFilePath))
            {
                DeleteFile(oldShortcutFilePath);
            }
        }

        private string GetOldShortcutLinkFileInStartMenu(string latestDisplayName)
        {
            var oldShortcutStartMenu = GlobalConstants.GetSecurityCenterShortcutsPath(latestDisplayName);
            var oldUpdatePath = Path.Combine(oldShortcutStartMenu, "Lantedor Update Service.lnk");

            return oldUpdatePath;
        }

        /// <summary>
        /// The installation folder is looked up in the registry by display name; Path.Combine
        /// throws if the lookup returns null, and TryFixGusShortcut then logs the error.
        /// </summary>
        private string GetOldShortcutFileInInstallationDirectory(string latestDisplayName)
        {
            var oldShortcutInstallationDirectory = _registryManager.GetProductInstalledLocationByProductName(latestDisplayName);
            var oldUpdatePath = Path.Combine(oldShortcutInstallationDirectory, "Lantedor Update Service.url");

            return oldUpdatePath;
        }

        /// <summary>
        /// Old and new shortcuts differ in folder, shortcuts versus tools, and in file name; the
        /// new Start menu entry is a .url file.
        /// </summary>
        private string GetNewGusShortcutFileInStartMenu(string latestDisplayName)
        {
            var newShortcutStartMenu = GlobalConstants.GetSecurityCenterToolsShortcutsPath(latestDisplayName);
            var newUpdatePath = Path.Combine(newShortcutStartMenu, "Lantedor Update Service (GUS).url");

            return newUpdatePath;
        }

        private string GetNewGusShortcutFileInInstallationDirectory(string latestDisplayName)
        {
            var newShortcutInstallationDirectory = _registryManager.GetProductInstalledLocationByProductName(latestDisplayName);
            var newUpdatePath = Path.Combine(newShortcutInstallationDirectory, "Lantedor Update Service (GUS).url");

            return newUpdatePath;
        }

        /// <summary>
        /// Adds the Hidden attribute while keeping the existing attributes; false means the file
        /// was missing or the change failed.
        /// </summary>
        private bool HideFile(string file)
        {
            if (!File.Exists(file))
            {
                return false;
            }

            try
            {
                File.SetAttributes(file, File.GetAttributes(file) | FileAttributes.Hidden);
                return true;
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_FAILED_TO_HIDE_FILE);
            }

            return false;
        }

        /// <summary>
        /// False for a missing file or a failed delete; a failure is logged as a warning with the
        /// full exception text.
        /// </summary>
        private bool DeleteFile(string file)
        {
            if (!File.Exists(file))
            {
                return false;
            }

            try
            {
                File.Delete(file);
            }
            catch (Exception exception)
            {
                var message = "An error occurred while deleting file"
                              + Environment.NewLine
                              + "Exception:" + $"{Environment.NewLine}{exception}";
                _logger.TraceWarning(message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the new Start menu shortcut from the old installation-folder shortcut, then
        /// copies it into the installation folder when absent. Returns false when the old shortcut
        /// does not exist or any I/O step throws.
        /// </summary>
        private bool CreateNewShortcutFiles(string latestDisplayName)
        {
            var currentShortcutInstallationFolder = GetOldShortcutFileInInstallationDirectory(latestDisplayName);
            if (File.Exists(currentShortcutInstallationFolder))
            {
                StreamWriter sw = null;
                try
                {
                    string[] lines = File.ReadAllLines(currentShortcutInstallationFolder);
                    var newShortcutLinkPath = GetNewGusShortcutFileInStartMenu(latestDisplayName);
                    // The second argument false truncates any existing file rather than appending
                    // to it.
                    sw = new StreamWriter(newShortcutLinkPath, false);

                    foreach (string line in lines)
                    {
                        // Every line containing "URL=" in any case is replaced whole, so keys on
                        // the same line are dropped; other lines are copied as they are.
                        sw.WriteLine(line.ToUpper().Contains("URL=") ? "URL=https://localhost:4595/" : line);
                    }

                    // The writer must be closed before File.Copy below, otherwise the copy may
                    // miss buffered content or hit the open file handle.
                    sw.Close();

                    var newShortcutFilePath = GetNewGusShortcutFileInInstallationDirectory(latestDisplayName);
                    if (!File.Exists(newShortcutFilePath))
                    {
                        // An existing installation-folder copy is kept as it is, even if its
                        // content differs from the new Start menu file.
                        File.Copy(newShortcutLinkPath, newShortcutFilePath);
                    }

                    _logger.TraceDebug(CommonResources.STE_LOG_GUS_SHORTCUT_FIXED);
                    return true;
                }
                catch (Exception exception)
                {
                    // Closes the writer on failure; a partly written Start menu file stays on
                    // disk.
                    if (sw != null)
                    {
                        sw.Close();
                    }

                    _logger.TraceError(exception, CommonResources.STE_LOG_FAILED_I_O_GUS_SHORTCUT);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares major, minor and build only, through GetVersionWithNoRevision.
        /// </summary>
        private bool IsFiveSixGAOrCU(Version installedSecurityCenterVersion)
        {
            return GetVersionWithNoRevision(installedSecurityCenterVersion) == GetVersionWithNoRevision(new Version("5.6.723.77"));
        }

        private Version GetVersionWithNoRevision(Version version)
        {
            // A Version parsed from a two-part string has Build -1, which this four-argument
            // constructor rejects with ArgumentOutOfRangeException.
            return new Version(version.Major, version.Minor, version.Build, 0);
        }

        private bool IsGreaterThanFiveSixGA(Version installedSecurityCenterVersion)
        {
            return GetVersionWithNoRevision(installedSecurityCenterVersion) > GetVersionWithNoRevision(new Version("5.6.723.77"));
        }

        private void RefreshOnlineTokenIfNeeded(SecurityCenterSystemInformation previousSystemInfo, SecurityCenterSystemInformation newSystemInfo)
        {
            // The online token depends on the system id and collection policy, so it is reset when
            // either changes.
            if (previousSystemInfo.SystemId != newSystemInfo.SystemId
                || previousSystemInfo.CollectionPolicy != newSystemInfo.CollectionPolicy)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_REFRESHING_ONLINE_TOKEN);
                RefreshOnlineToken();
            }
        }

        private void MoveLogsFolder(string oldPath, string newPath)
        {
            // Fire-and-forget: the task is not awaited, so exceptions inside it are not observed
            // by the event raiser.
            Task.Factory.StartNew(() =>
            {
                _logger.TraceInformation(string.Format(CommonResources.STE_LOG_MOVING_LOG_FILES_FROM, oldPath, newPath));

                // Runs before the move, using the prefix from the log settings in effect when the
                // task runs.
                LogManager.RenameDebugFiles(oldPath, GetLogSettings().Prefix);
                MoveLogsDirectory(oldPath, newPath);
            });
        }

        private bool IsDirectoryOrFailOver()
        {
            var serverAdmin = GetServerAdminOrDefault();
            // A null server admin, when the REST call failed, counts as not being the main server.
            return serverAdmin != null && serverAdmin.IsMainServer;
        }

        /// <summary>
        /// A null response and an invalid license both log the inactive message, and an exception
        /// logs an error; each of these returns false.
        /// </summary>
        private bool IsCurrentLicenseValid()
        {
            try
            {
                var licenseDetails = _scRestManager.GetLicenseDetails();

                if (licenseDetails != null && licenseDetails.Valid)
                {
                    return true;
                }

                _logger.TraceInformation(CommonResources.STE_LOG_LICENSE_INACTIVE);
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_LOG_FAILURE_GET_LICENSE_DETAILS);
            }

            return false;
        }

        private bool SkipRestLicenseValidation(Version version)
        {
            if (version == null)
            {
                return false;
            }

            var majorMinorVersion = new Version(version.Major, version.Minor);
            // Only major and minor are compared: 5.4.x skips REST validation, while 5.5.0 and
            // later are validated.
            return majorMinorVersion < new Version(5, 5);
        }

        /// <summary>
        /// Both conditions must hold, checked in order: main server first, then a valid current
        /// license; the license is not queried when the first check fails.
        /// </summary>
        private bool IsRefreshLicenseAllowed()
        {
            if (!IsDirectoryOrFailOver())
            {
                _logger.TraceInformation(CommonResources.STE_LOG_CANNOT_REFRESH_LICENSE);
                return false;
            }

            return IsCurrentLicenseValid();
        }

        /// <summary>
        /// REST errors are logged and swallowed; null means the server admin information could not
        /// be read.
        /// </summary>
        private ServerAdmin GetServerAdminOrDefault()
        {
            try
            {
                return _scRestManager.GetServerAdmin();
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, CommonResources.STE_FAILURE_GETTING_SERVER_ADMIN);
                return null;
            }
        }

        /// <summary>
        /// Files are deleted one at a time with per-file logging, then the recursive delete removes
        /// whatever remains, subfolders included.
        /// </summary>
        private void DeleteFilesFromDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                DeleteFilesInDirectory(path);
                DeleteDirectory(path);
            }
        }

        /// <summary>
        /// A file that fails to delete is logged and skipped, so the remaining files are still
        /// tried.
        /// </summary>
        private void DeleteFilesInDirectory(string path)
        {
            var di = new DirectoryInfo(path);
            var files = di.GetFiles();
            foreach (var file in files)
            {
                try
                {
                    _logger.TraceInformation(string.Format(CommonResources.STE_LOG_DELETING_FROM_FOLDER_FILE, path, file.Name));
                    file.Delete();
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, string.Format(CommonResources.STE_LOG_FAILED_DELETING_FROM_FOLDER, path, file.Name));
                }
            }
        }

        /// <summary>
        /// Recursive delete; a failure is logged, not thrown, so cleanup goes on with the next
        /// folder.
        /// </summary>
        private void DeleteDirectory(string path)
        {
            try
            {
                Directory.Delete(path, true);
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, string.Format(CommonResources.STE_LOG_FAILED_DELETING_FOLDER, path));
            }
        }

        private void MoveLogsDirectory(string oldPath, string newPath)
        {
            // Nothing moves unless both folders exist at the time the scheduled move runs.
            if (Directory.Exists(oldPath) && Directory.Exists(newPath))
            {
                // Only top-level files of the old folder are listed; subfolders are not moved.
                var logFiles = Directory.GetFiles(oldPath);
                foreach (var logFile in logFiles)
                {
                    // Only files ending in ".log" move, case-sensitively; other files stay in the
                    // old folder.
                    if (!string.IsNullOrEmpty(logFile) && logFile.EndsWith(".log"))
                    {
                        try
                        {
                            // Index 0 is passed to LogManager.GetNewFileName for the moved name;
                            // File.Move throws if the target already exists, and that file is then
                            // logged and left in place.
                            var newFileName = LogManager.GetNewFileName(Path.GetFileNameWithoutExtension(logFile), 0);
                            File.Move(logFile, Path.Combine(newPath, newFileName));
                        }
                        catch (Exception exception)
                        {
                            _logger.TraceError(exception, string.Format(CommonResources.STE_LOG_COULD_NOT_MOVE_FILE_FROM, logFile, newPath));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: an old Downloads folder holding only the three known subfolders ends up removed
        /// completely; with any other file in it, the folder stays.
        /// </summary>
        private void DeleteOldDownloadPath(string path)
        {
            // Only these three known subfolders are cleared; other content of the old path is left
            // and keeps the folder from being deleted.
            var onlineGpackFolder = Path.Combine(path, "OnlineGpack");
            var sharedGpackFolder = Path.Combine(path, "SharedGpacks");
            var extractGpackFolder = Path.Combine(path, "Extract");

            DeleteFilesFromDirectory(onlineGpackFolder);
            DeleteFilesFromDirectory(sharedGpackFolder);
            DeleteFilesFromDirectory(extractGpackFolder);

            // The service's own ProgramData folder is never removed, even when empty; other
            // folders are removed only when nothing at all remains after the three subfolders were
            // cleared.
            if (!path.Equals(GlobalConstants.GetProgramDataFolderUpdaterService(), StringComparison.InvariantCultureIgnoreCase) && IsDirectoryEmpty(path))
            {
                DeleteDirectory(path);
            }
        }

        /// <summary>
        /// A missing folder counts as not empty, so DeleteOldDownloadPath does not try to delete
        /// it.
        /// </summary>
        private bool IsDirectoryEmpty(string path)
        {
            return Directory.Exists(path) && Directory.GetFiles(path).Length == 0 && Directory.GetDirectories(path).Length == 0;
        }

        private void InvokeWebApiRequiresReboot()
        {
            // Passes null as the EventArgs rather than EventArgs.Empty.
            WebApiRequiresReboot?.Invoke(this, null);
        }

        /// <summary>
        /// This overload and the three below turn a false save result into an error entry under
        /// their TypeChange key.
        /// </summary>
        private void UpdateForceDisableBackgroundCheck(bool forceDisableBackgroundCheck, Dictionary<int, string> errors)
        {
            if (!UpdateForceDisableBackgroundCheck(forceDisableBackgroundCheck))
            {
                errors.Add((int)TypeChange.DisableUpdateTasks, CommonResources.STE_FAILED_TO_SET_FORCE_DISABLE_BACKGROUND_CHECK);
            }
        }

        private void UpdateIsBackgroundCheckDisabled(bool isBackgroundCheckDisabled, Dictionary<int, string> errors)
        {
            if (!UpdateIsBackgroundCheckDisabled(isBackgroundCheckDisabled))
            {
                errors.Add((int)TypeChange.DisableUpdateTasks, CommonResources.STE_FAILED_TO_SET_IS_BACKGROUND_CHECK);
            }
        }

        private void UpdateIsLocalMachineOnly(bool isLocalMachineOnly, Dictionary<int, string> errors)
        {
            if (!UpdateIsLocalMachineOnly(isLocalMachineOnly))
            {
                errors.Add((int)TypeChange.RemoteAccess, CommonResources.STE_FAILED_TO_SET_IS_LOCAL_MACHINE);
            }
        }

        /// <summary>
        /// Passes the list on to UpdatePeerConfigurations, which drops entries without an
        /// identifier before saving.
        /// </summary>
        private void UpdatePeerConfiguration(List<PeerConfiguration> peerConfigurations, Dictionary<int, string> errors)
        {
            if (!UpdatePeerConfigurations(peerConfigurations))
            {
                errors.Add((int)TypeChange.MasterList, CommonResources.STE_FAILED_TO_SET_PEER_CONFIGURATION);
            }
        }

        private void SetupSystemRestartTimer()
        {
            // 600000 ms is 10 minutes. It fires once (AutoReset false) and raises
            // RestartSystemFailed if the process is still alive that long after RestartSystem.
            SystemRestartTimer = new Timer(600000) { AutoReset = false };
            SystemRestartTimer.Elapsed += OnRestartSystemFailed;
        }

        private void ManageCollectionPolicyAdditionalInformation(IDictionary<string, string> additionalInformation)
        {
            CollectionPolicy collectionPolicy;
            // The value must parse as a CollectionPolicy name or number; an unknown key or an
            // unparsable value leaves the policy unchanged.
            if (additionalInformation.ContainsKey("COLLECT")
                && Enum.TryParse(additionalInformation["COLLECT"], out collectionPolicy))
            {
                // The key lookup uses the dictionary's own comparer, so its case rule decides
                // whether a differently cased key matches.
                UpdateCollectionPolicy(collectionPolicy, true);
            }
        }

        private void SetMasterConnectionString(string masterConnectionString)
        {
            // A blank address never clears the stored main server; it is simply ignored.
            if (string.IsNullOrWhiteSpace(masterConnectionString))
            {
                return;
            }

            var currentMasterGus = _updaterServiceParameters.MasterGus;
            // The enrollment state resets to searching only when the address actually changes,
            // case-insensitively; an identical address keeps the current enrollment.
            if (string.IsNullOrWhiteSpace(currentMasterGus?.Address)
                || !currentMasterGus.Address.Equals(masterConnectionString, StringComparison.InvariantCultureIgnoreCase))
            {
                // The new MasterGus carries only the address; other fields of the previous entry
                // are not copied over.
                var masterGus = new MasterGus
                {
                    Address = masterConnectionString
                };

                _updaterServiceParameters.SaveMasterGus(masterGus);
                // Saved after the address, so the searching state applies to the new main server.
                _updaterServiceParameters.SaveEnrollmentState(SlaveEnrollmentState.SearchingForMasterGus);
            }
        }
    }
}
