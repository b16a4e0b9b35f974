/*
 * Installs a Security Center cumulative update on top of the SecurityCenterInstaller flow.
 * ExtractItem empties the CU extraction folder, then unzips the first zip in the item folder. When
 * there is no zip, it copies the first exe there under the expected installer name. That name is
 * rebuilt from the CU, major-version and SR parts of the item name, with a fallback to the name
 * without SR when that file is absent. Arguments request an automatic database backup only when
 * the Directory feature is installed and backups are not disabled, and a successful install raises
 * FixGusShortcut after the base post-install tasks.
 */
namespace TelroTo.Business.Installers
{
    using TelroTo.Common.Scc.InstalledFeatures;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    using TelroTo.Business.Exceptions;
    using TelroTo.Business.Exceptions.Faults;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.Model;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Items;
    using TelroTo.Common;
    using TelroTo.Common.Constants;
    using TelroTo.Common.Exceptions;
    using TelroTo.Common.Exceptions.Faults;
    using TelroTo.Common.Helpers;
    using TelroTo.Common.Logging;
    using TelroTo.Common.Resources;

    public class SecurityCenterCuInstaller : SecurityCenterInstaller
    {
        #region Private Members

        private const string CU_REGEX = "CU\\d+";

        /// <summary>
        /// The placeholders are filled with the CU match, the major-version match and the SR match,
        /// in that order.
        /// </summary>
        private const string INSTALLER_FORMAT = "{0} for Lantedor Security Center {1}{2}.exe";

        private const string MAJOR_VERSION_REGEX = "\\d+.\\d+";

        private const string SR_REGEX = "SR\\d+";
        #endregion

        #region Public Properties

        /// <summary>
        /// Typed view of the constructor's gpackItem, which is a non-null SecurityCenterCuItem once
        /// construction succeeds.
        /// </summary>
        public SecurityCenterCuItem Item { get; }

        #endregion

        #region Protected Properties

        protected override string InstallerArguments
        {
            get
            {
                return GetInstallerArguments();
            }
        }

        protected override string InstallerPath
        {
            get
            {
                return GetInstallerPath();
            }
        }

        /// <summary>
        /// Matches names such as "Lantedor Security Center 5.7", optionally followed by " LTS",
        /// with surrounding whitespace allowed.
        /// </summary>
        protected override string ProductNameRegex => "^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)*(\\s+LTS)?(\\s)*$";

        protected override string ShortComponentName => "Lantedor Security Center";

        protected override string LogProductName => "SecurityCenterCu";

        #endregion

        #region CTR

        public event EventHandler<EventArgs> FixGusShortcut;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityCenterCuInstaller" /> class.
        /// </summary>
        /// <param name="gpackItem">The GPACK item.</param>
        /// <param name="processManager">The process manager.</param>
        /// <param name="gpackManager">The gpack manager.</param>
        /// <param name="registryManager"></param>
        /// <param name="logHelperFactory">The log helper.</param>
        /// <param name="scRestManager">The sc rest manager.</param>
        /// <param name="updaterServiceParameters">The updater service parameters.</param>
        /// <param name="installationInformationSerializer"></param>
        /// <param name="securityCenterConfigurationFolderManager"></param>
        /// <exception cref="System.ArgumentNullException">gpackItem</exception>
        /// <exception cref="System.ArgumentException">Invalid gpack item type, expecting SecurityCenterCuItem - gpackItem</exception>
        public SecurityCenterCuInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory,
            IScRestManager scRestManager, IUpdaterServiceParameters updaterServiceParameters, IInstallationInformationSerializer installationInformationSerializer,
            ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, scRestManager, updaterServiceParameters, installationInformationSerializer, securityCenterConfigurationFolderManager)
        {
            // These checks run after the base constructor has already received gpackItem.
            if (gpackItem == null)
            {
                throw new ArgumentNullException(nameof(gpackItem));
            }

            Item = gpackItem as SecurityCenterCuItem;

            if (Item == null)
            {
                throw new ArgumentException($"Invalid gpack item type, expecting {nameof(SecurityCenterCuItem)}", nameof(gpackItem));
            }
        }

        #endregion

        #region Installation Methods

        /// <summary>
        /// Extracts the item.
        /// </summary>
        protected internal override void ExtractItem()
        {
            try
            {
                // Emptying first means a leftover installer from an earlier run cannot satisfy the
                // File.Exists check in GetInstallerPath. It also means File.Copy, which does not
                // overwrite, does not meet an existing file.
                EmptyDirectory(GlobalConstants.ExtractSecurityCenterCuFolderPath);

                string gpack = Directory.GetFiles(Item.ItemPath, "*.zip").FirstOrDefault();
                if (File.Exists(gpack))
                {
                    Unzip(gpack, GlobalConstants.ExtractSecurityCenterCuFolderPath);
                }
                else
                {
                    ManageUnzippedItem();
                }
            }
            catch (Exception ex)
            {
                // Logs the error and records an EXTRACTION_FAILED detail on the item, then
                // rethrows so the caller still sees the failure.
                Logger.TraceError(ex, CommonResources.STE_LOG_FAILED_EXTRACT_INSTALLER, Item.Name);
                Item.AddDetail(CommonResources.STE_FAILED_EXTRACT_INSTALLER, errorCode: GusErrorCode.EXTRACTION_FAILED);
                throw;
            }
        }

        public override void PerformPostInstallationTasks(InstallationProgress installationState)
        {
            base.PerformPostInstallationTasks(installationState);
            // The shortcut event fires only on InstalledSuccess, and only after the base tasks
            // have finished.
            if (installationState == InstallationProgress.InstalledSuccess)
            {
                PostInstallationFixGusShortcut();
            }
            else
            {
                Logger.TraceInformation(CommonResources.STE_LOG_SKIPPING_POST_INSTALLATION_VALIDATION);
            }
        }

        private string GetInstallerArguments()
        {
            // An item with no InstalledVersion is rejected as not applicable before any registry
            // lookup.
            if (Item.InstalledVersion == null)
            {
                throw new NotApplicableGpackException(CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM,
                    new NotApplicableGpackFault(CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM));
            }

            // Reads the installed product's features and install location from the registry, using
            // the same name pattern. IsDirectory then decides whether the Directory role is
            // present.
            var productFeatures = RegistryManager.GetProductFeatures(ProductNameRegex, Item.InstalledVersion);

            var installedRelatedProduct = ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(RegistryManager.GetProductInstalledLocationByProductNameRegex(ProductNameRegex), productFeatures);

            var isDirectoryInstalled = IsDirectory(installedRelatedProduct.ToList());

            return GetInstallerArguments(isDirectoryInstalled);
        }

        internal string GetInstallerArguments(bool isDirectoryInstalled)
        {
            var installerOptions = new List<string>();

            // The backup option needs two conditions: backups are not disabled and the Directory
            // role is installed. When backups are disabled, the log line is written whatever the
            // role.
            if (!UpdaterServiceParameters.IsDatabaseAutomaticBackupDisabled)
            {
                if (isDirectoryInstalled)
                {
                    installerOptions.Add(AUTO_BACKUP_DATABASE);
                }
            }
            else
            {
                Logger.TraceInformation(CommonResources.STE_LOG_DATABASE_AUTO_BACKUP_SETTING_DISABLED);
            }

            // With no options, string.Join returns an empty string, leaving two spaces after
            // REBOOT=R. The log path is escaped as \" inside the /v value.
            return $"/clone_wait /s /v\"/qn REBOOT=R {string.Join(" ", installerOptions)} /L*v \\\"{InstallationLogFilePath}\\\"\" /debuglog\"{DebugLogFilePath}\"";
        }

        private string GetInstallerFileName()
        {
            // A pattern that does not match gives an empty Value. For example, matches "CU3",
            // "5.11" and "SR2" give "CU3 for Lantedor Security Center 5.11SR2.exe".
            var releaseCu = Regex.Match(Item.Name, CU_REGEX).Value;
            var majorVersion = Regex.Match(Item.Name, MAJOR_VERSION_REGEX).Value;
            var sr = Regex.Match(Item.Name, SR_REGEX).Value;
            return string.Format(INSTALLER_FORMAT, releaseCu, majorVersion, sr);
        }

        private string GetInstallerFileNameWithoutSr()
        {
            var releaseCu = Regex.Match(Item.Name, CU_REGEX).Value;
            var majorVersion = Regex.Match(Item.Name, MAJOR_VERSION_REGEX).Value;
            // Same name as above with the SR part left empty, e.g. "CU3 for Lantedor Security
            // Center 5.11.exe".
            return string.Format(INSTALLER_FORMAT, releaseCu, majorVersion, string.Empty);
        }

        private string GetInstallerPath()
        {
            var installer = Path.Combine(GlobalConstants.ExtractSecurityCenterCuFolderPath, GetInstallerFileName());
            // The SR-named file is preferred. The fallback path is returned even if that file does
            // not exist either.
            if (!File.Exists(installer))
            {
                installer = Path.Combine(GlobalConstants.ExtractSecurityCenterCuFolderPath, GetInstallerFileNameWithoutSr());
            }

            return installer;
        }

        private void ManageUnzippedItem()
        {
            // Only the first exe is used. When there is none, the CustomException reaches the
            // catch in ExtractItem, where it is logged and rethrown.
            var installer = Directory.GetFiles(Item.ItemPath, "*.exe").FirstOrDefault();
            if (installer == null || !File.Exists(installer))
            {
                throw new CustomException(CommonResources.STE_FAILURE_INVALID_GPACK, new CustomFault(CommonResources.STE_FAILURE_INVALID_GPACK));
            }

            if (!Directory.Exists(GlobalConstants.ExtractSecurityCenterCuFolderPath))
            {
                Directory.CreateDirectory(GlobalConstants.ExtractSecurityCenterCuFolderPath);
            }

            // The folder was just emptied, so the SR-named file is normally absent and the copy
            // takes the name without SR. The later GetInstallerPath fallback then finds it.
            File.Copy(installer, GetInstallerPath());
        }

        private void PostInstallationFixGusShortcut()
        {
            FixGusShortcut?.Invoke(this, new EventArgs());
        }
        #endregion
    }
}
