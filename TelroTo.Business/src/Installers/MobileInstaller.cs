/*
 * Installs the mobile server component from a package item by first extracting its payload to a
 * fixed folder and then handing off to the shared base installation flow. InstallItem runs
 * extraction before the base call, so the setup.exe path that InstallerPath builds exists when the
 * base launches it. ExtractItem and GetInstallerPath share the same extraction folder. The
 * argument string is rebuilt from Item and the base's paths on each read of InstallerArguments. A
 * failed extraction is logged, recorded on the item and rethrown, so no install is attempted.
 */
using Lantedor.Diagnostics.Logging;
using TelroTo.Business.Helpers;
using TelroTo.Business.InstallerValidators;
using TelroTo.Business.Model;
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
    public class MobileInstaller : GpackItemInstaller
    {
        #region Private Fields

        /// <summary>
        /// Handed only to the validator built by the Validator property; this class does not use it
        /// otherwise.
        /// </summary>
        private readonly IMobileConfigurationFolderManager _mobileConfigurationFolderManager;

        #endregion

        #region Internal Fields

        internal const string MOBILE_INSTALLER_FILE_NAME = "setup.exe";
        /// <summary>
        /// Subfolder of the extraction folder that holds setup.exe; see GetInstallerPath.
        /// </summary>
        internal const string MOBILE_INSTALLER_FOLDER = "Server";
        private const int TIME_TO_WAIT = 3600000; //In milliseconds, 1 hour

        #endregion

        #region Protected Properties

        /// <summary>
        /// Expression-bodied, so the string is rebuilt on every read and reflects the current Item
        /// and InstallationPath.
        /// </summary>
        protected override string InstallerArguments => GetInstallerArguments();
        protected override string InstallationDirectoryName => $"Lantedor Security Center Mobile Server {Item.ShortVersionString}";
        protected override string InstallerPath => GetInstallerPath();
        /// <summary>
        /// This matches display names such as "Lantedor Security Center Mobile Server 5.7", with
        /// optional surrounding spaces.
        /// </summary>
        protected override string ProductNameRegex => @"^(\s)*Lantedor\S*\sSecurity\sCenter\sMobile\sServer\s\d+\.\d+(\s)*$";
        protected override List<string> ProgramsToCloseBeforeInstallation => new List<string> { "Mobile" };
        protected override string LogProductName => "SecurityCenterMobile";
        protected override string ShortComponentName => "Lantedor Security Center Mobile Server";
        protected override int TimeToWait => TIME_TO_WAIT;
        /// <summary>
        /// A new validator is created on each read, wired with the base's managers and the mobile
        /// configuration folder manager.
        /// </summary>
        protected override InstallerValidator Validator => new MobileInstallerValidator(ServiceManager,
                                                                                        XmlManager,
                                                                                        RegistryManager,
                                                                                        Item,
                                                                                        LogHelperFactory,
                                                                                        _mobileConfigurationFolderManager);

        #endregion

        #region Constructors

        public MobileInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager,
            ILogHelperFactory logHelperFactory, IInstallationInformationSerializer installationInformationSerializer, IMobileConfigurationFolderManager mobileConfigurationFolderManager)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory,  installationInformationSerializer)
        {
            //Initialize a custom configurations folder manager for the Mobile SC resources
            _mobileConfigurationFolderManager = mobileConfigurationFolderManager;

            //Allow installation to continue even if the last operation failed.
            ContinueInstallation = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts mobile installation.
        /// </summary>
        /// <returns> A InstallationProcess that contains progress information about the installation. </returns>
        public override InstallationProgress InstallItem()
        {
            // Must run before the base call, because InstallerPath points into the extraction
            // folder; if it throws, the base installation never starts.
            ExtractItem();
            return base.InstallItem();
        }

        #endregion

        #region Internal Methods

        internal string GetInstallerArguments()
        {
            // These three options are always passed; on a major upgrade the install directory
            // argument is added, filled with the current InstallationPath.
            var arguments = new List<string> { ADD_LOCAL_ALL, AGREE_TO_LICENSE, REBOOT_OPTION };

            if (Item.IsMajorUpgrade)
            {
                arguments.Add(string.Format(InstallDirectoryArgument, InstallationPath));
            }

            // The options are joined with spaces and placed inside the /v"..." block, with the
            // Windows Installer log path wrapped in escaped quotes so it survives the nested
            // quoting; the debug log path sits outside that block.
            return string.Format("/L1033 /s /v\"/qn {0} /L*v \\\"{1}\\\"\" /debuglog\"{2}\"", string.Join(" ", arguments), InstallationLogFilePath, DebugLogFilePath);
        }
        #endregion

        #region Private Methods

        private void ExtractItem()
        {
            try
            {
                // Only the top level of ItemPath is searched. With no .zip, FirstOrDefault gives
                // null and File.Exists(null) is false, so the self-extract branch runs. With
                // several .zip files, the first one listed is used.
                var zipFile = Directory.GetFiles(Item.ItemPath, "*.zip").FirstOrDefault();
                if (File.Exists(zipFile))
                {
                    Unzip(zipFile, GlobalConstants.ExtractSecurityCenterMobileFolderPath);
                    DeleteArchiveFolderLayer(GlobalConstants.ExtractSecurityCenterMobileFolderPath);
                }
                else
                {
                    SelfExtract(GlobalConstants.ExtractSecurityCenterMobileFolderPath);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex, CommonResources.STE_LOG_FAILED_EXTRACT_INSTALLER, Item.Name);
                Item.AddDetail(CommonResources.STE_FAILED_EXTRACT_INSTALLER, null, GusErrorCode.FailedToExtractItem);
                // Rethrowing keeps the original stack trace and stops InstallItem before the base
                // installation.
                throw;
            }
        }

        private string GetInstallerPath()
        {
            // Example result: the mobile extraction folder combined with "Server\setup.exe".
            return Path.Combine(GlobalConstants.ExtractSecurityCenterMobileFolderPath, MOBILE_INSTALLER_FOLDER, MOBILE_INSTALLER_FILE_NAME);
        }
        #endregion
    }
}
