using TelroTo.Common.Scc.InstalledFeatures;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lantedor.Diagnostics.Logging;
using TelroTo.Business.Helpers;
using TelroTo.Business.InstallerValidators;
using TelroTo.Business.Model;
using Newtonsoft.Json.Linq;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.Business.Model.Helpers;

namespace TelroTo.Business.Installers
{
    /// <summary>
    /// SecurityCenter item installer, abstract class
    /// </summary>
    public abstract class SecurityCenterInstaller : GpackItemInstaller
    {
        /// <summary>
        /// 5,400,000 ms is 90 minutes. It leaves room for the server and directory installers,
        /// which can take over 30 minutes.
        /// </summary>
        private const int TIME_TO_WAIT = 5400000; //Software installation can take over 30 minutes for a lot of software installer

        /// <summary>
        /// This parameter is used when installing software to indicate that the backup database feature of software installer should be applied during installation.
        /// By using the parameter, it will allow to backup the database before upgrading it.
        /// </summary>
        protected const string AUTO_BACKUP_DATABASE = "DATABASE_AUTOBACKUP=1";
        /// <summary>
        /// This is filled in by the pre-installation snapshot or loaded back from the file in the
        /// post-installation tasks. While it stays null, no applications are reopened.
        /// </summary>
        private SecurityCenterInstallationInformation _securityCenterInstallationInformation;

        /// <summary>
        /// Extracts the gpack item before the installation.
        /// </summary>
        protected internal abstract void ExtractItem();

        /// <summary>
        /// Application Updater Service parameters (indicates if the service is currently a SecurityCenter Client or a Server)
        /// </summary>
        protected TelroTo.Business.Model.IUpdaterServiceParameters UpdaterServiceParameters { get; }

        /// <summary>
        /// Logged in SecurityCenter rest manager
        /// </summary>
        protected IScRestManager ScRestManager { get; }

        /// <summary>
        /// Programs that must be closed before the installation.
        /// </summary>
        protected override List<string> ProgramsToCloseBeforeInstallation => new List<string> { "SecurityDesk", "ConfigTool" };

        /// <summary>
        /// The time to wait for the installation to be completed (Install software can take a long time, especially the server and directory ones
        /// </summary>
        protected override int TimeToWait => TIME_TO_WAIT;

        /// <summary>
        /// SecurityCenter specific item installer validator
        /// </summary>
        protected override InstallerValidator Validator => new SecurityCenterInstallerValidator(ServiceManager, XmlManager, RegistryManager, Item, UpdaterServiceParameters.CurrentSecurityCenterMode, LogHelperFactory, SecurityCenterConfigurationFolderManager);

        /// <summary>
        /// Gets the SecurityCenter Configuration folder manager.
        /// </summary>
        /// <value>
        /// The security center configuration folder manager.
        /// </value>
        protected ISecurityCenterConfigurationFolderManager SecurityCenterConfigurationFolderManager { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityCenterInstaller"/> class.
        /// </summary>
        protected SecurityCenterInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, 
            ILogHelperFactory logHelperFactory, IScRestManager scRestManager, IUpdaterServiceParameters updaterServiceParameters, IInstallationInformationSerializer installationInformationSerializer
            , ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager) : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer)
        {
            ContinueInstallation = true;
            Critical = false;
            ScRestManager = scRestManager;
            UpdaterServiceParameters = updaterServiceParameters;
            SecurityCenterConfigurationFolderManager = securityCenterConfigurationFolderManager;
        }

        /// <summary>
        /// Prepare for the installation (Extract, create backup)
        /// </summary>
        /// <exception cref="GinstallerExtractionFailedException">failed to extract the gpack item</exception>
        /// <exception cref="GpackFileInvalidException">gpack file is invalid (null or empty)</exception>
        /// <exception cref="IOException">File not found during the extraction</exception>
        /// <exception cref="UnauthorizedAccessException">File not found during the extraction</exception>
        /// <exception cref="GinstallerBackupFailedException">failed to
        ///             backup current installation before installing software</exception>
        public override InstallationProgress InstallItem()
        {
            Logger.TraceInformation(CommonResources.STE_LOG_COMMUNICATION_REST_INTERRUPTED);
            // Extraction must finish before the base installation runs. Any extraction exception
            // propagates and stops the installation.
            ExtractItem();
            return base.InstallItem();
        }

        /// <summary>
        /// Performs the pre-installation tasks.
        /// </summary>
        public override void PerformPreInstallationTasks()
        {
            // Any failure here is logged and swallowed, so the installation still goes ahead. If
            // the base tasks throw, no snapshot is taken, and the applications will not be
            // reopened afterwards.
            try
            {
                base.PerformPreInstallationTasks();
                SetInstallationInformation();
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex, CommonResources.STE_LOG_FAILED_PRE_INSTALLATION_STEPS);
            }
        }

        /// <summary>
        /// Performs the post installation tasks.
        /// </summary>
        /// <param name="installationState">State of the additional information returned by the FinishExecution of the superclass.</param>
        public override void PerformPostInstallationTasks(InstallationProgress installationState)
        {
            base.PerformPostInstallationTasks(installationState);
            // The snapshot is always taken from the file when one exists. A file left by an
            // earlier run is therefore used even if this run took no snapshot.
            TryLoadInstallationInformation();

            if (installationState == InstallationProgress.Installed)
            {
                //check directory installation status and wait if necessary
                var installedFeaturesNames = RegistryManager.GetProductFeatures(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$", Item.Version);
                // The features are read from the registry after the install, so the check reflects
                // what is now on disk. IsDirectory then matches these names against
                // SecurityCenterInstallationType.
                var installedFeatures = ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(RegistryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$"), installedFeaturesNames).ToList();
                if (IsDirectory(installedFeatures))
                {
                    // Only Directory or Directory Failover installations wait for the server
                    // admin. Other roles skip this step.
                    WaitForServerAdminToRespond();
                }
            }
            else
            {
                Logger.TraceInformation(CommonResources.STE_LOG_SKIPPING_POST_INSTALLATION_VALIDATION);
            }

            // This runs whatever the installation result, so the applications are reopened even
            // after a failed install.
            TryStartSecurityCenterApplications();

            // Don't delete the installation information if loading security center last status failed in order to retry again later
            if (installationState == InstallationProgress.Installed || installationState == InstallationProgress.Empty)
                DeleteInstallationInformation(typeof(SecurityCenterInstallationInformation));
        }

        private void WaitForServerAdminToRespond()
        {
            try
            {
                // If this first wait fails, LantedorServer is restarted once and the wait is
                // repeated. The second result is only logged, and the method continues whether it
                // is true or false.
                var serverAdminResponding = ScRestManager.WaitForServerAdminToRespond(30000, 5);
                if (!serverAdminResponding)
                {
                    Logger.TraceInformation(CommonResources.STE_LOG_SERVER_ADMIN_NOT_RESPONDING_RESTARTING_LANTEDOR_SERVER);

                    // The service is stopped before it is started so that the start is a real
                    // restart of the non-responding server.
                    ServiceManager.StopService("LantedorServer");

                    Logger.TraceInformation(CommonResources.STE_LOG_STARTING_LANTEDOR_SERVER);

                    ServiceManager.StartService("LantedorServer");

                    Logger.TraceInformation(CommonResources.STE_LOG_WAITING_FOR_SERVER_ADMIN);

                    serverAdminResponding = ScRestManager.WaitForServerAdminToRespond(30000, 5);
                    Logger.TraceInformation(CommonResources.STE_LOG_SERVER_ADMIN_RESPONDING_STATE, serverAdminResponding);
                }
                else
                {
                    Logger.TraceInformation(CommonResources.STE_LOG_SERVER_ADMIN_STATE, CommonResources.STE_RESPONDING);
                }
            }
            catch (Exception ex)
            {
                // A failure while waiting or restarting is only logged as a warning. The
                // post-installation tasks then go on to reopen the applications and clean up the
                // file.
                Logger.TraceWarning(ex, CommonResources.STE_LOG_FAILED_TO_RESTART_LANTEDOR_SERVER);
            }
        }
        /// <summary>
        /// Check whether features contains directory or directory failover
        /// </summary>
        /// <param name="featuresNames"></param>
        /// <returns></returns>
        protected bool IsDirectory(List<string> featuresNames)
        {
            var features = GetInstallerFeatures(featuresNames);
            // Either directory role counts. A failover-only install also triggers the server-admin
            // wait.
            return features.Contains(SecurityCenterInstallationType.SecurityCenterDirectory) || features.Contains(SecurityCenterInstallationType.SecurityCenterDirectoryFailover);
        }
        /// <summary>
        /// Get List of SecurityCenterInstallationType based on feature names
        /// </summary>
        /// <param name="featureNames"></param>
        /// <returns></returns>
        protected internal List<SecurityCenterInstallationType> GetInstallerFeatures(List<string> featureNames)
        {
            var installationTypes = new List<SecurityCenterInstallationType>();
            foreach (var featureName in featureNames)
            {
                // Names that do not parse into SecurityCenterInstallationType are skipped. An
                // empty list therefore gives an empty result, and IsDirectory returns false.
                if (Enum.TryParse(featureName, out SecurityCenterInstallationType result))
                {
                    installationTypes.Add(result);
                }
            }

            return installationTypes;
        }

        private void SetInstallationInformation()
        {
            // Making sure we are not overriding information from previous installations
            if (!File.Exists(GetInstallationInformationFilePath(typeof(SecurityCenterInstallationInformation))))
            {
                Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_NOT_FOUND);
                // This records the open applications before the base class closes SecurityDesk and
                // ConfigTool. The values are only read back after installation, from the persisted
                // file.
                _securityCenterInstallationInformation = new SecurityCenterInstallationInformation
                {
                    IsSecurityDeskRunning = ProcessManager.IsProcessRunning("SecurityDesk"),
                    IsConfigToolRunning = ProcessManager.IsProcessRunning("ConfigTool"),
                };
                PersistInstallationInformation(_securityCenterInstallationInformation);
            }
            else
            {
                Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_FOUND_SKIP_PERSISTING);
            }
        }

        private void TryLoadInstallationInformation()
        {
            try
            {
                if (File.Exists(GetInstallationInformationFilePath(typeof(SecurityCenterInstallationInformation))))
                {
                    Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_FOUND);
                    // A file that cannot be read leaves the field unchanged, which is usually
                    // null, so no applications are reopened. The error is logged and the file is
                    // kept for the next run.
                    _securityCenterInstallationInformation = (SecurityCenterInstallationInformation)GetInstallationInformation(typeof(SecurityCenterInstallationInformation));
                }
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_DESERIALIZE_INSTALLATION_INFORMATION);
            }
        }

        private void TryStartSecurityCenterApplications()
        {
            if (_securityCenterInstallationInformation == null)
                return;

            try
            {
                // The path comes from the latest installed Security Center product. This starts
                // the executables of the version just installed, not an older side-by-side one.
                var latestSecurityCenterInstallationPath = GetLatestSecurityCenterInstallationPath();

                if (_securityCenterInstallationInformation.IsSecurityDeskRunning)
                {
                    ProcessExtensions.StartProcessAsCurrentUser(Path.Combine(latestSecurityCenterInstallationPath, "SecurityDesk.exe"), null, null, true);
                }

                if (_securityCenterInstallationInformation.IsConfigToolRunning)
                {
                    // Each application is started independently. If SecurityDesk fails to start,
                    // the catch below also skips ConfigTool.
                    ProcessExtensions.StartProcessAsCurrentUser(Path.Combine(latestSecurityCenterInstallationPath, "ConfigTool.exe"), null, null, true);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex, "Failed to start Security Center applications after installation");
            }
        }

        private string GetLatestSecurityCenterInstallationPath()
        {
            // The same product-name regex is used in three places. It matches names such as
            // "Lantedor Security Center 5.10" or "Lantedor Security Center 5.10 LTS", with optional
            // surrounding spaces.
            var latestSecurityCenterProduct = RegistryManager.GetLatestProductNameByProductNameRegex(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$");
            return RegistryManager.GetProductInstalledLocationByProductName(latestSecurityCenterProduct);
        }
    }
}
