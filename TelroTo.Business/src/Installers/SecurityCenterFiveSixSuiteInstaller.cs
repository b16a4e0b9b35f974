/*
 * Extends the suite installer for the 5.6 line with a one-time automatic restart when the required
 * .NET Framework is missing. PerformPreInstallationTasks loads or creates a small installation
 * information record on disk and checks the framework version. It sets _rebootOnFatalErrors only
 * when no restart was tried yet. ManageInstallerExitCode then turns a later 1603 exit into 3010
 * and marks the record, so the next run does not restart again. The record is deleted once the
 * check passes or a restart was already attempted, and the installation path and database backup
 * arguments are chosen by item version.
 */
using Lantedor.Diagnostics.Logging;
using TelroTo.Business.Configurations;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TelroTo.Business.Installers
{
    public class SecurityCenterFiveSixSuiteInstaller : SecurityCenterSuiteInstaller
    {
        #region Private properties

        /// <summary>
        /// Set by PerformPreInstallationTasks, either fresh or loaded from disk; stays null if
        /// loading fails, which AttemptedRebootOnFatalError treats as no restart tried yet.
        /// </summary>
        private SecurityCenterFiveSixSuiteInstallationInformation _securityCenterFiveSixSuiteInstallationInformation;
        private const string SC_5_6_GA_VERSION = "5.6.723.77";
        
        #endregion

        #region Internal properties

        /// <summary>
        /// Set to true only by PerformPreInstallationTasks, when the framework is outdated and no
        /// restart was recorded; ManageInstallerExitCode reads it to convert a 1603 exit.
        /// </summary>
        internal bool _rebootOnFatalErrors;

        #endregion

        #region Protected properties

        protected override string InstallationPath
        {
            get
            {
                // First registry product name matching ProductNameRegex, or null when none
                // matches; it is passed on as is.
                var uninstallKeyData = RegistryManager.GetProductNamesByProductNameRegex(ProductNameRegex).FirstOrDefault();
                //The installation path is stored in the Level-3 folder for 5.6 GA, but the installation path for 5.7+ is the Level-2 folder
                if (Item.Version > new Version(SC_5_6_GA_VERSION))
                {
                    return GetRootInstallationPathFromDisplayName(uninstallKeyData);
                }
                return GetInstallationPathFromDisplayName(uninstallKeyData);
            }
        }
        #endregion

        #region Constructors
        public SecurityCenterFiveSixSuiteInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, ISecurityCenterConfigurationManager securityCenterConfigurationManager, 
            IScRestManager scRestManager, ILogHelperFactory logHelperFactory, IUpdaterServiceParameters updaterServiceParameters, 
            IInstallationInformationSerializer installationInformationSerializer, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(gpackItem, processManager, gpackManager, registryManager, securityCenterConfigurationManager, scRestManager, logHelperFactory, updaterServiceParameters,
                installationInformationSerializer, securityCenterConfigurationFolderManager)
        {

        }
        #endregion

        #region Public methods
        public override void PerformPreInstallationTasks()
        {
            try
            {
                // Base tasks run first; any exception from them or from the steps below is caught
                // and logged rather than propagated.
                base.PerformPreInstallationTasks();
                var installationInformationFilePath = GetInstallationInformationFilePath(typeof(SecurityCenterFiveSixSuiteInstallationInformation));

                // A missing file means no earlier run left a record, so a fresh one is written
                // now; otherwise the saved one is loaded to learn whether a restart was already
                // tried.
                if (!File.Exists(installationInformationFilePath))
                {
                    Logger.TraceInformation($"{nameof(SecurityCenterFiveSixSuiteInstallationInformation)} was not found, persisting on disk");
                    _securityCenterFiveSixSuiteInstallationInformation = new SecurityCenterFiveSixSuiteInstallationInformation();
                    PersistInstallationInformation(_securityCenterFiveSixSuiteInstallationInformation);
                }
                else
                {
                    TryLoadInstallationInformation();
                }

                if (!IsNetFrameworkUpToDate())
                {
                    Item.AddDetail(null, $"Installation: .NET Framework {Item?.RequiredDotNetVersion} is not installed.");
                    Logger.TraceInformation(CommonResources.STE_LOG_NET_FRAMEWORK_NOT_UP_TO_DATE);

                    //First time we choose to reboot
                    if (!AttemptedRebootOnFatalError())
                    {
                        // Returning here leaves the record on disk, so the run after the restart
                        // can load it and see whether a restart was already attempted.
                        _rebootOnFatalErrors = true;
                        return;
                    }

                    //Delete InstallationInformation so on the next run we create it again
                    DeleteInstallationInformation(typeof(SecurityCenterFiveSixSuiteInstallationInformation));
                }
                else
                {
                    //Delete InstallationInformation so on the next run we create it again
                    DeleteInstallationInformation(typeof(SecurityCenterFiveSixSuiteInstallationInformation));
                }
            }
            catch (Exception e)
            {
                Logger.TraceError(e, CommonResources.STE_LOG_FAILED_PRE_INSTALLATION_STEPS);
            }
        }

        /// <summary>
        /// Worked run: on the first pass the flag is set, the installer exits 1603, the attempt is
        /// recorded and 3010 goes to the base. On the next pass the loaded record shows a restart
        /// was tried, so the flag stays false and a second 1603 reaches the base unchanged.
        /// </summary>
        protected internal override InstallationProgress ManageInstallerExitCode(int exitCode)
        {
            //If reboot is required to install .NET Framework, update the exit code to instruct the restart
            if (exitCode == ERROR_FATAL_1603 && _rebootOnFatalErrors)
            {
                //First time with a fatal error, always choose to request an automatic restart and update the installation information to avoid a restart loop
                if (_securityCenterFiveSixSuiteInstallationInformation == null)
                {
                    // Covers the case where loading the record failed and the field stayed null.
                    _securityCenterFiveSixSuiteInstallationInformation = new SecurityCenterFiveSixSuiteInstallationInformation();
                }

                _securityCenterFiveSixSuiteInstallationInformation.AttemptedRebootOnFatalError = true;
                PersistInstallationInformation(_securityCenterFiveSixSuiteInstallationInformation);
                Item.AddDetail(null, "Installation:Installation failed with 1603, requesting restart to finish .Net Framework installation.");
                Logger.TraceInformation(CommonResources.STE_LOG_RESTART_NET_FRAMEWORK_INSTALLATION);
                exitCode = ERROR_SUCCESS_REBOOT_REQUIRED_3010;
            }

            // Other exit codes, and 1603 without the flag, go to the base untouched.
            return base.ManageInstallerExitCode(exitCode);
        }

        protected override IEnumerable<string> GetDatabaseArguments()
        {
            var manualBackupVersion = new Version("5.6.977.19");
            if (Item?.Version != null && Item?.Version >= manualBackupVersion)
            {
                if (UpdaterServiceParameters.IsDatabaseAutomaticBackupDisabled)
                {
                    Logger.TraceInformation(CommonResources.STE_LOG_DATABASE_AUTO_BACKUP_SETTING_DISABLED);
                    // Empty list: no backup argument is passed when the updater parameters disable
                    // automatic backups.
                    return new List<string>();
                }

                return new List<string> { AUTO_BACKUP_DATABASE };
            }

            return base.GetDatabaseArguments();
        }
        #endregion

        #region Internal methods

        internal bool IsNetFrameworkUpToDate()
        {
            try
            {
                var netFrameworkVersion = RegistryManager.GetNetFrameworkVersion();

                if (netFrameworkVersion == null)
                {
                    Item.AddDetail(null, "Installation:Failed to detect .Net Framework version");
                    Logger.TraceInformation(CommonResources.STE_LOG_FAILED_GET_FRAMEWORK_VERSION);
                    // An undetectable version counts as up to date, so no restart is planned in
                    // that case.
                    return true;
                }
                return netFrameworkVersion >= Item?.RequiredDotNetVersion;
            }
            catch (Exception ex)
            {
                Item.AddDetail(null, CommonResources.STE_LOG_FAILED_GET_NET_FRAMEWORK_VERSION, GusErrorCode.FailedToDetectDotNetFrameworkVersion);
                Logger.TraceError(ex, CommonResources.STE_LOG_FAILED_GET_NET_FRAMEWORK_VERSION);
                // A failing lookup counts as outdated, which can lead PerformPreInstallationTasks
                // into the restart path.
                return false;
            }
        }

        private void TryLoadInstallationInformation()
        {
            try
            {

                var installationInformationFilePath = GetInstallationInformationFilePath(typeof(SecurityCenterFiveSixSuiteInstallationInformation));
                // The file is checked again before reading; a deserialization failure is only
                // logged and leaves the field as it was, which is null on a first load.
                if (File.Exists(installationInformationFilePath))
                {
                    Logger.TraceInformation($"{nameof(SecurityCenterFiveSixSuiteInstallationInformation)} was found, loading from disk");
                    _securityCenterFiveSixSuiteInstallationInformation = (SecurityCenterFiveSixSuiteInstallationInformation)GetInstallationInformation(typeof(SecurityCenterFiveSixSuiteInstallationInformation));
                }
            }
            catch (Exception e)
            {
                Logger.TraceError(e, CommonResources.STE_LOG_FAILED_TO_DESERIALIZE_INSTALLATION_INFORMATION);
            }
        }
        
        private bool AttemptedRebootOnFatalError()
        {
            if (_securityCenterFiveSixSuiteInstallationInformation == null)
            {
                // No record means no restart has been attempted.
                return false;
            }

            return _securityCenterFiveSixSuiteInstallationInformation.AttemptedRebootOnFatalError;
        }
        #endregion
    }
}
