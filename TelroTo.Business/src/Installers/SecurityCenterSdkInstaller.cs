/*
 * Installs the SDK component from a package item. InstallItem extracts the payload into a fixed
 * folder, then runs the shared base installation, whose launcher is the setup.exe at the top of
 * that folder. The argument string and installer path are rebuilt from Item and base paths on each
 * read. An extraction failure is logged, recorded on the item and rethrown before any install
 * starts.
 */
using Lantedor.Diagnostics.Logging;
using TelroTo.Business.Helpers;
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
    public class SecurityCenterSdkInstaller : GpackItemInstaller
    {
        #region Private Fields

        private const string SECURITY_CENTER_SDK_INSTALLER_FILE_NAME = "setup.exe";
        private const int TIME_TO_WAIT = 3600000; //In milliseconds, 1 hour
        #endregion

        #region Protected Properties

        protected override string InstallerArguments => GetInstallerArguments();
        protected override string InstallationDirectoryName => $"Lantedor Security Center {Item.ShortVersionString} SDK";
        protected override string InstallerPath => GetInstallerPath();
        /// <summary>
        /// The name may include "LTS" before "SDK", for example "Lantedor Security Center 5.7 LTS
        /// SDK".
        /// </summary>
        protected override string ProductNameRegex => @"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)+(LTS\s+)?SDK(\s)*$";
        /// <summary>
        /// Empty list: nothing is closed before this installer runs; a new list is made on each
        /// read.
        /// </summary>
        protected override List<string> ProgramsToCloseBeforeInstallation => new List<string>();
        protected override string LogProductName => "SecurityCenterSdk";
        protected override string ShortComponentName => "Lantedor Security Center SDK";
        protected override int TimeToWait => TIME_TO_WAIT;

        #endregion

        #region Constructors

        public SecurityCenterSdkInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager,
            ILogHelperFactory logHelperFactory, IInstallationInformationSerializer installationInformationSerializer)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer)
        {
            //Allow installation to continue even if the last operation failed.
            ContinueInstallation = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts Security Center SDK installation.
        /// </summary>
        /// <returns> A InstallationProcess that contains progress information about the installation. </returns>
        public override InstallationProgress InstallItem()
        {
            // Runs first so setup.exe exists where InstallerPath points; an exception here skips
            // the base installation.
            ExtractItem();
            return base.InstallItem();
        }

        #endregion

        #region Private Methods
        
        private void ExtractItem()
        {
            try
            {
                // Top level of ItemPath only; without a .zip the result is null, File.Exists(null)
                // is false, and self-extraction is used.
                var zipFile = Directory.GetFiles(Item.ItemPath, "*.zip").FirstOrDefault();
                if (File.Exists(zipFile))
                {
                    Unzip(zipFile, GlobalConstants.ExtractSecurityCenterSdkFolderPath);
                    DeleteArchiveFolderLayer(GlobalConstants.ExtractSecurityCenterSdkFolderPath);
                }
                else
                {
                    SelfExtract(GlobalConstants.ExtractSecurityCenterSdkFolderPath);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex, CommonResources.STE_LOG_FAILED_EXTRACT_INSTALLER, Item.Name);
                Item.AddDetail(CommonResources.STE_FAILED_EXTRACT_INSTALLER, null, GusErrorCode.FailedToExtractItem);
                // Rethrown with its original stack trace so InstallItem stops.
                throw;
            }
        }

        private string GetInstallerArguments()
        {
            // On a major upgrade the current InstallationPath is added through the install
            // directory argument.
            var arguments = new List<string> { ADD_LOCAL_ALL, AGREE_TO_LICENSE, REBOOT_OPTION };

            if (Item.IsMajorUpgrade)
            {
                arguments.Add(string.Format(InstallDirectoryArgument, InstallationPath));
            }

            // The joined options go inside the /v"..." block with the verbose log path in escaped
            // quotes; the debug log path follows outside it.
            return string.Format("/L1033 /s /v\"/qn {0} /L*v \\\"{1}\\\"\" /debuglog\"{2}\"", string.Join(" ", arguments), InstallationLogFilePath, DebugLogFilePath);
        }

        private string GetInstallerPath()
        {
            // Unlike the mobile installer, setup.exe sits directly in the extraction folder with
            // no subfolder.
            return Path.Combine(GlobalConstants.ExtractSecurityCenterSdkFolderPath, SECURITY_CENTER_SDK_INSTALLER_FILE_NAME);
        }
        #endregion
    }
}
