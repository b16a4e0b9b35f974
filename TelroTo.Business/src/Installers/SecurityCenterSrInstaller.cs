/*
 * Installs or upgrades the product from a SecurityCenterSrItem gpack. ExtractItem unpacks the
 * package, InstallerPath finds the setup executable, and InstallerArguments turns the feature
 * names recorded in the registry for the installed version into a silent command line. For a major
 * upgrade of a directory install, PerformPreInstallationTasks records whether this machine is the
 * main server and whether its license is valid, persists that to a file and raises
 * RefreshSystemId. PerformPostInstallationTasks reads that file back, upgrades the license by
 * raising SecurityCenterActivation when allowed, raises FixGusShortcut on success, and deletes the
 * file once the outcome is Success or Failure.
 */
using TelroTo.Common.Scc.InstalledFeatures;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Lantedor.Diagnostics.Logging;
using TelroTo.Business.Configurations;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Exceptions.Faults;
using TelroTo.Business.Helpers;
using TelroTo.Business.InstallerValidators;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.SecurityCenterRest;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Installers
{
    public class SecurityCenterSrInstaller : SecurityCenterInstaller
    {
        /// <summary>
        /// The base constructor runs before these checks, so it receives gpackItem even when null;
        /// afterwards any item that is not a SecurityCenterSrItem is rejected with
        /// ArgumentException. The configuration manager is kept here and not passed to the base.
        /// </summary>
        public SecurityCenterSrInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, ISecurityCenterConfigurationManager securityCenterConfigurationManager, IScRestManager scRestManager, ILogHelperFactory logHelperFactory, IUpdaterServiceParameters updaterServiceParameters, IInstallationInformationSerializer installationInformationSerializer, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, scRestManager, updaterServiceParameters, installationInformationSerializer, securityCenterConfigurationFolderManager)
        {
            if (gpackItem == null)
            {
                throw new ArgumentNullException(nameof(gpackItem));
            }
            Item = gpackItem as SecurityCenterSrItem ?? throw new ArgumentException("Invalid gpack item type, expecting SecurityCenterSrItem", nameof(gpackItem));
            _securityCenterConfigurationManager = securityCenterConfigurationManager;
        }

        public SecurityCenterSrItem Item { get; }

        #region Properties
        protected virtual string SecurityCenterInstallerFileName => "setup.exe";

        /// <summary>
        /// Matches names such as "Security Center Setup.exe" or "Security Center LTS Setup.exe",
        /// with any run of whitespace between words; the pattern is unanchored, so a longer file
        /// name containing it also matches.
        /// </summary>
        protected virtual string SecurityCenterInstallerFileNameRegex => @"Security\s+Center\s+(LTS\s+)?Setup\.exe";

        protected virtual string InstallerFolder => "Full";

        /// <summary>
        /// Placeholders: {0} gets the space-joined installer options, {1} the installation log path
        /// and {2} the debug log path; the quoted /v part carries Windows Installer options, with
        /// /qn for no UI and /L*v for a verbose log.
        /// </summary>
        protected virtual string SecurityCenterArguments => @"/L1033 /s /v""/qn {0} /L*v \""{1}\"""" /debuglog""{2}""";

        protected override string InstallerArguments
        {
            get
            {
                // Without an installed version the item is rejected as not applicable before any
                // registry read.
                if (Item.InstalledVersion == null)
                {
                    throw new NotApplicableGpackException(CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM, new NotApplicableGpackFault(CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM));
                }
                // Features are read for the installed version and resolved against its install
                // location, so the setup is driven by the feature set already present; each read
                // of this property also appends a detail to Item through GetInstallerArguments.
                List<string> productFeatures =
                    RegistryManager.GetProductFeatures(ProductNameRegex,
                        Item.InstalledVersion);
                List<string> scInstalledFeatures =
                    ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(
                        RegistryManager.GetProductInstalledLocationByProductNameRegex(ProductNameRegex),
                        productFeatures).ToList();
                return GetInstallerArguments(scInstalledFeatures);
            }
        }

        protected override string InstallerPath => GetInstallerPath();

        protected override string InstallationDirectoryName => string.Format("Lantedor Security Center {0}", Item.ShortVersionString);

        protected bool IsUpgrade => Item.IsMajorUpgrade;

        /// <summary>
        /// Matches the registry display name with optional surrounding whitespace and an optional
        /// LTS suffix, for example "Lantedor Security Center 5.7 LTS".
        /// </summary>
        protected override string ProductNameRegex => @"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$";

        protected override string ShortComponentName => "Lantedor Security Center";

        /// <summary>
        /// Each read builds a new validator from the current managers and the mode held in
        /// UpdaterServiceParameters.
        /// </summary>
        protected override InstallerValidator Validator => new SecurityCenterSrInstallerValidator(ServiceManager,
            XmlManager, RegistryManager, Item, ScRestManager, UpdaterServiceParameters.CurrentSecurityCenterMode,
            LogHelperFactory, SecurityCenterConfigurationFolderManager);

        protected override string LogProductName => "SecurityCenterSr";
        #endregion

        protected readonly ISecurityCenterConfigurationManager _securityCenterConfigurationManager;
        /// <summary>
        /// Set either by SetInstallationInformation during pre-installation or by
        /// TryLoadInstallationInformation from the persisted file; stays null when neither produced
        /// a value.
        /// </summary>
        private SecurityCenterSrInstallationInformation _securityCenterSrInstallationInformation;

        /// <summary>
        /// Carries the validation key and the item to subscribers; with none attached, a license
        /// upgrade does nothing beyond logging.
        /// </summary>
        public event EventHandler<SecurityCenterActivationArgs> SecurityCenterActivation;
        /// <summary>
        /// Raised during pre-installation of a directory upgrade, after the installation
        /// information is recorded.
        /// </summary>
        public event EventHandler<EventArgs> RefreshSystemId;
        /// <summary>
        /// Raised after every successful installation, whether or not it was an upgrade.
        /// </summary>
        public event EventHandler<EventArgs> FixGusShortcut;

        #region Pre Installation
        public override bool RequiresAdditionalInformation()
        {
            // Same not-applicable rule as InstallerArguments, checked before the registry is read.
            if (Item.InstalledVersion == null)
            {
                throw new NotApplicableGpackException(CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM, new NotApplicableGpackFault(CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM));
            }

            List<string> productFeatures =
                RegistryManager.GetProductFeatures(ProductNameRegex,
                    Item.InstalledVersion);
            // Feature names are compared with enum names through ToString, so the registry-derived
            // names must match those spellings exactly; any one of Server, AllInOne, Head or
            // Directory makes the result true.
            IEnumerable<string> scInstalledFeatures =
                ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(
                    RegistryManager.GetProductInstalledLocationByProductNameRegex(ProductNameRegex),
                    productFeatures);

            //Go through a different code path if the user is already installing some directory feature
            return scInstalledFeatures.Contains(SecurityCenterInstallationType.Server.ToString()) ||
                   scInstalledFeatures.Contains(SecurityCenterInstallationType.AllInOne.ToString()) ||
                   scInstalledFeatures.Contains(SecurityCenterInstallationType.Head.ToString()) ||
                   scInstalledFeatures.Contains(SecurityCenterInstallationType.Directory.ToString());
        }

        public override void PerformPreInstallationTasks()
        {
            // Every exception, including one from the base step or the REST calls, is logged and
            // swallowed, so a failure here never stops the installation; the later license step
            // may then find no recorded information and only log.
            try
            {
                base.PerformPreInstallationTasks();

                List<string> productFeatures =
                    RegistryManager.GetProductFeatures(ProductNameRegex,
                        Item.InstalledVersion);
                List<string> scInstalledFeatures =
                    ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(
                        RegistryManager.GetProductInstalledLocationByProductNameRegex(ProductNameRegex),
                        productFeatures).ToList();
                // Only a major upgrade of an install whose features pass IsDirectory collects
                // license information, and the server admin must be ready before it is queried.
                if (IsUpgrade && IsDirectory(scInstalledFeatures))
                {
                    Logger.TraceInformation(CommonResources.STE_INITIATE_UPGRADE_LICENSE);

                    ScRestManager.WaitForServerAdminToBeReady(30000, 10);
                    // Order matters: the main-server and license state are read and persisted from
                    // the version still installed, before RefreshSystemId subscribers run.
                    SetInstallationInformation();
                    PreUpgradeRefreshSystemId();
                }
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, CommonResources.STE_LOG_FAILED_PRE_INSTALLATION_STEPS);
            }
        }
        #endregion

        #region Post Installation
        public override void PerformPostInstallationTasks(InstallationProgress installationState)
        {
            base.PerformPostInstallationTasks(installationState);

            // Loads the persisted file whatever the outcome; when the file is missing the field
            // keeps any value set during pre-installation on this instance.
            TryLoadInstallationInformation();

            if (installationState == InstallationProgress.Success)
            {
                // A null configuration manager skips validation; a failed validation is recorded
                // on the item but does not stop the remaining steps.
                if (_securityCenterConfigurationManager != null &&
                    !_securityCenterConfigurationManager.ValidateConfiguration())
                {
                    Item.AddDetail(CommonResources.STE_FAILURE_GPACK_ITEM_VALIDATION, errorCode: GusErrorCode.ServerConfigurationFailedValidation);
                }

                if (IsUpgrade)
                {
                    // Features are read for Item.Version here, since the new version is now
                    // installed, unlike the pre-installation read that uses InstalledVersion.
                    List<string> productFeatures =
                        RegistryManager.GetProductFeatures(ProductNameRegex,
                            Item.Version);
                    List<string> scInstalledFeatures =
                        ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(
                            RegistryManager.GetProductInstalledLocationByProductNameRegex(ProductNameRegex),
                            productFeatures).ToList();

                    if (IsDirectory(scInstalledFeatures))
                    {
                        // The license is upgraded only when information exists, this machine was
                        // the main server and its license was valid; every other case only logs,
                        // and the invalid-license case also adds a detail to the item.
                        if (_securityCenterSrInstallationInformation != null)
                        {
                            if (_securityCenterSrInstallationInformation.IsMainServer)
                            {
                                if (_securityCenterSrInstallationInformation.IsLicenseValid)
                                {
                                    UpgradeLicense();
                                }
                                else
                                {
                                    Item.AddDetail(CommonResources.STE_FAILURE_UPGRADE_LICENSE_INVALID);
                                    Logger.TraceError(CommonResources.STE_LOG_FAILED_UPGRADE_LICENSE_MACHINE);
                                }
                            }
                            else
                            {
                                Logger.TraceError(CommonResources.STE_LOG_FAILED_UPGRADE_LICENSE_SERVER_ADMIN_DIR);
                            }
                        }
                        else
                        {
                            Logger.TraceError(CommonResources.STE_LOG_FAILED_UPGRADE_LICENSE_SERVER_ADMIN);
                        }
                    }
                }

                PostInstallationFixGusShortcut();
                
            }
            else
            {
                Logger.TraceInformation(CommonResources.STE_LOG_SKIPPING_POST_INSTALLATION_VALIDATION);
            }

            // The persisted file is removed only on Success or Failure; any other progress value
            // leaves it for a later call to read.
            if (installationState == InstallationProgress.Success || installationState == InstallationProgress.Failure)
            {
                DeleteInstallationInformation(typeof(SecurityCenterSrInstallationInformation));
            }
        }
        #endregion

        protected internal override void ExtractItem()
        {
            try
            {
                // Extraction runs only when the item folder holds exactly one file; with none or
                // several it returns without extracting, and a missing folder throws into the
                // handler below.
                if (Directory.GetFiles(Item.ItemPath).Length != 1) return;

                // File.Exists returns false for null, so a folder without a .zip falls through to
                // SelfExtract.
                var firstOrDefault = Directory.GetFiles(Item.ItemPath, "*.zip").FirstOrDefault();
                if (File.Exists(firstOrDefault))
                {
                    Unzip(firstOrDefault, GlobalConstants.ExtractSecurityCenterFolderPath);
                    DeleteArchiveFolderLayer(GlobalConstants.ExtractSecurityCenterFolderPath);
                }
                else
                    SelfExtract(GlobalConstants.ExtractSecurityCenterFolderPath);
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex, CommonResources.STE_LOG_FAILED_EXTRACT_INSTALLER, Item.Name);
                Item.AddDetail(CommonResources.STE_FAILED_EXTRACT_INSTALLER, errorCode: GusErrorCode.ItemResourceExtractFailed);
                // The error is logged and recorded on the item with ItemResourceExtractFailed,
                // then rethrown so the caller still sees the failure.
                throw;
            }
        }

        #region Private Methods
        
        /// <summary>
        /// Example: if GetInstallerFeatures yields [Head, WebPage], the options are
        /// "ADDLOCAL=Directory,WebPage", REBOOT_OPTION and the Head configuration's extra
        /// arguments, joined with spaces into {0} of SecurityCenterArguments; the chosen features
        /// are also written to the item's details.
        /// </summary>
        protected virtual string GetInstallerArguments(List<string> featureNames)
        {
            List<SecurityCenterInstallationType> scInstalledFeatures = GetInstallerFeatures(featureNames);
            List<string> installerOptions = GetInstallerOptions(scInstalledFeatures);
            Item.AddDetail(
                detailedMessage: "Installation:Installing features: " + string.Join(",", scInstalledFeatures));
            return string.Format(SecurityCenterArguments, string.Join(" ", installerOptions),
                InstallationLogFilePath, DebugLogFilePath);
        }

        internal virtual List<string> GetInstallerOptions(List<SecurityCenterInstallationType> installerFeatures)
        {
            // ADDLOCAL always comes first and REBOOT_OPTION second; every other option is appended
            // after them.
            List<string> installerArguments = new List<string>
            {
                GetAddLocalArguments(installerFeatures),
                REBOOT_OPTION
            };

            // Server and AllInOne both load the AllInOne configuration and add the database
            // upgrade and backup options; Head loads its own configuration without database
            // options and is checked only when neither Server nor AllInOne is present.
            if (installerFeatures.Contains(SecurityCenterInstallationType.Server) ||
                installerFeatures.Contains(SecurityCenterInstallationType.AllInOne))
            {
                _securityCenterConfigurationManager.LoadCurrentConfiguration(SecurityCenterInstallationType
                    .AllInOne);

                installerArguments.AddRange(
                    _securityCenterConfigurationManager.GetAdditionnalInformation(Item.Version));

                installerArguments.AddRange(GetDatabaseArguments());
            }
            else if (installerFeatures.Contains(SecurityCenterInstallationType.Head))
            {
                _securityCenterConfigurationManager.LoadCurrentConfiguration(SecurityCenterInstallationType.Head);

                installerArguments.AddRange(
                    _securityCenterConfigurationManager.GetAdditionnalInformation(Item.Version));
            }

            // Major upgrades also fix the install directory to InstallationPath.
            if (IsUpgrade)
            {
                installerArguments.Add(string.Format(InstallDirectoryArgument, InstallationPath));
            }

            return installerArguments;
        }

        protected virtual string GetAddLocalArguments(ICollection<SecurityCenterInstallationType> installerFeatures)
        {
            List<string> featureArguments = new List<string>();
            // Server takes precedence over Head, Head is installed under the Directory feature
            // name, and AllInOne adds no entry here. Example: {Head, WebPage, ClientNative} gives
            // "ADDLOCAL=Directory,WebPage,ClientNative,All"; an empty set gives "ADDLOCAL=".
            if (installerFeatures.Contains(SecurityCenterInstallationType.Server))
            {
                featureArguments.Add(SecurityCenterInstallationType.Server.ToString());
            }
            else if (installerFeatures.Contains(SecurityCenterInstallationType.Head))
            {
                featureArguments.Add(SecurityCenterInstallationType.Directory.ToString());
            }

            bool hasInstallWebPages = installerFeatures.Contains(SecurityCenterInstallationType.WebPage);
            bool hasInstallNativeClientFeatures =
                installerFeatures.Contains(SecurityCenterInstallationType.ClientNative);

            if (hasInstallWebPages)
            {
                featureArguments.Add(SecurityCenterInstallationType.WebPage.ToString());
            }

            if (hasInstallNativeClientFeatures)
            {
                featureArguments.Add(SecurityCenterInstallationType.ClientNative.ToString());
            }

            // All is added only alongside both WebPage and ClientNative.
            if (hasInstallWebPages && hasInstallNativeClientFeatures)
            {
                featureArguments.Add(SecurityCenterInstallationType.All.ToString());
            }

            return string.Format("ADDLOCAL={0}", string.Join(",", featureArguments));
        }

        protected virtual IEnumerable<string> GetDatabaseArguments()
        {
            // Requests a database upgrade and a backup to the path from GlobalConstants;
            // GetInstallerOptions adds these only for Server or AllInOne.
            return new List<string>
            {
                "DATABASE_UPGRADE=Y",
                "BACKUP_DATABASE=Y",
                "BACKUP_DATABASE_PATH=" + GlobalConstants.GetSecurityCenterBackupDatabasePath()
            };
        }

        private string GetInstallerPath()
        {
            // Searches only the top level of the Full subfolder of the extract folder; returns
            // null when no file name matches, and when several match, whichever Directory.GetFiles
            // lists first wins.
            var regex = new Regex(SecurityCenterInstallerFileNameRegex);
            return Directory.GetFiles(Path.Combine(GlobalConstants.ExtractSecurityCenterFolderPath, InstallerFolder))
                .FirstOrDefault(filePath => regex.IsMatch(Path.GetFileName(filePath)));
        }

        #region Pre Installation
        private void SetInstallationInformation()
        {
            string fileGetInstallationInformationPath =
                GetInstallationInformationFilePath(typeof(SecurityCenterSrInstallationInformation));

            // Information persisted by an earlier run is kept as is and not loaded into the field
            // here; the post-installation step reads it back from the file.
            if (!File.Exists(fileGetInstallationInformationPath))
            {
                Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_NOT_FOUND);

                _securityCenterSrInstallationInformation = new SecurityCenterSrInstallationInformation
                {
                    IsMainServer = IsMainServer()
                };

                // When license details cannot be fetched, IsLicenseValid keeps its default value
                // and is persisted that way.
                LicenseDetails licenseDetails = GetLicenseDetails();

                if (licenseDetails != null)
                {
                    _securityCenterSrInstallationInformation.IsLicenseValid = licenseDetails.Valid;
                }

                PersistInstallationInformation(_securityCenterSrInstallationInformation);
            }
            else
            {
                Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_FOUND_SKIP_PERSISTING);
            }
        }

        private bool IsMainServer()
        {
            try
            {
                // Any failure reading the server admin counts as not the main server, which later
                // skips the license upgrade.
                bool isMainServer = ScRestManager.GetServerAdmin().IsMainServer;
                Logger.TraceInformation(CommonResources.STE_SUCCESS_UPGRADE_LICENSE_SERVER_ADMIN);
                return isMainServer;
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, CommonResources.STE_FAILURE_GETTING_SERVER_ADMIN);
                return false;
            }
        }

        private void UpgradeLicense()
        {
            try
            {
                // Waits for the server admin again after installation, with its own limits, before
                // reading the validation key.
                ScRestManager.WaitForServerAdminToBeReady(30000, 5);
                ServerAdmin serverAdmin = ScRestManager.GetServerAdmin();
                string validationKey = serverAdmin.ValidationKey;

                // A null or empty validation key cannot be used for activation, so it is recorded
                // on the item as a failed license upgrade.
                if (!string.IsNullOrEmpty(validationKey))
                {
                    Logger.TraceInformation(CommonResources.STE_UPGRADE_LICENSE);
                    ActivateSecurityCenter(validationKey);
                }
                else
                {
                    Item.AddDetail(CommonResources.STE_FAILURE_UPGRADE_LICENSE);
                    Logger.TraceError(CommonResources.STE_FAILURE_UPGRADE_LICENSE);
                }
            }
            catch (CustomException exception)
            {
                // Only CustomException is handled here; any other exception propagates out of
                // PerformPostInstallationTasks.
                Item.AddDetail(CommonResources.STE_FAILURE_UPGRADE_LICENSE);
                Logger.TraceError(exception, CommonResources.STE_FAILURE_UPGRADE_LICENSE);
            }
        }

        private void ActivateSecurityCenter(string validationKey)
        {
            SecurityCenterActivation?.Invoke(this, new SecurityCenterActivationArgs(validationKey, Item));
        }

        private LicenseDetails GetLicenseDetails()
        {
            try
            {
                // Only CustomException yields null; any other exception leaves
                // SetInstallationInformation before anything is persisted and is logged by
                // PerformPreInstallationTasks.
                LicenseDetails licenseDetails = ScRestManager.GetLicenseDetails();
                Logger.TraceInformation(CommonResources.STE_SUCCESS_UPGRADE_LICENSE_DETAILS);
                return licenseDetails;
            }
            catch (CustomException)
            {
                Logger.TraceError(CommonResources.STE_LOG_FAILURE_GET_LICENSE_DETAILS);
                return null;
            }
        }

        private void PreUpgradeRefreshSystemId()
        {
            RefreshSystemId?.Invoke(this, new EventArgs());
        }

        private void PostInstallationFixGusShortcut()
        {
            FixGusShortcut?.Invoke(this, new EventArgs());
        }

        private void TryLoadInstallationInformation()
        {
            try
            {
                string fileGetInstallationInformationPath =
                    GetInstallationInformationFilePath(typeof(SecurityCenterSrInstallationInformation));

                if (File.Exists(fileGetInstallationInformationPath))
                {
                    Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_FOUND);
                    _securityCenterSrInstallationInformation =
                        (SecurityCenterSrInstallationInformation)GetInstallationInformation(typeof(SecurityCenterSrInstallationInformation));
                }
                
            }
            catch (Exception exception)
            {
                // A read or deserialization failure is logged and the field keeps its earlier
                // value, so post-installation carries on.
                Logger.TraceError(exception,
                    CommonResources.STE_LOG_FAILED_TO_DESERIALIZE_INSTALLATION_INFORMATION);
            }
        }
        #endregion
        #endregion
    }
}
