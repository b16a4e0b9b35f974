/*
 * Installs the Patroller product through the shared GpackItemInstaller flow, supplying its own
 * paths, arguments, product-name pattern and process list. InstallItem first extracts the package
 * into ExtractPatrollerFolderPath and then defers to the base InstallItem. Extraction either
 * unzips the first zip in the item folder and removes the archive's top folder layer, or
 * self-extracts when there is no zip.
 */
namespace TelroTo.Business.Installers
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using TelroTo.Business.Helpers;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Items;
    using TelroTo.Common;
    using TelroTo.Common.Constants;
    using TelroTo.Common.Helpers;
    using TelroTo.Common.Logging;

    using Unity;

    public class PatrollerInstaller : GpackItemInstaller
    {

        /// <summary>
        /// The installer is this file inside the extraction folder.
        /// </summary>
        internal const string PATROLLER_INSTALLER_FILE_NAME = "setup.exe";

        /// <summary>
        /// Equals 3,600,000 ms and is exposed through TimeToWait.
        /// </summary>
        private const int TIME_TO_WAIT = 1000 * 60 * 60; // 1 hour

        protected override string InstallerArguments
        {
            get
            {
                return GetInstallerArguments();
            }
        }

        protected override string InstallationDirectoryName
        {
             get
            {
                // Example: ShortVersionString 5.7 gives "Lantedor AutoVu Patroller 5.7", so each
                // version installs to its own folder.
                return $"Lantedor AutoVu Patroller {Item.ShortVersionString}";
            }
        }

        protected override string InstallerPath
        {
            get
            {
                return GetInstallerPath();
            }
        }

        protected override string ProductNameRegex
        {
            get
            {
                // Matches names such as "Lantedor AutoVu Patroller 5.7" with optional surrounding
                // whitespace. Extra non-space characters may follow "Lantedor". A major.minor
                // version is required, and nothing may follow it except whitespace.
                return "^(\\s)*Lantedor\\S*\\sAutoVu\\sPatroller\\s\\d+\\.\\d+(\\s)*$";
            }
        }

        protected override List<string> ProgramsToCloseBeforeInstallation
        {
            get
            {
                return new List<string> { "Patroller" };
            }
        }

        protected override string ShortComponentName => "Lantedor AutoVu Patroller";

        protected override int TimeToWait => TIME_TO_WAIT;

        protected override string LogProductName
        {
            get { return "Patroller"; }
        }

        public PatrollerInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory, IInstallationInformationSerializer installationInformationSerializer) : 
            base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer)
        {
            ContinueInstallation = true;
        }

        /// <summary>
        /// Installs the item.
        /// </summary>
        /// <returns></returns>
        public override InstallationProgress InstallItem()
        {
            ExtractItem();
            return base.InstallItem();
        }

        private void ExtractItem()
        {
            // Only the first zip found is used. If there is none, FirstOrDefault gives null,
            // File.Exists(null) returns false, and the code falls through to self-extraction.
            var item = Directory.GetFiles(Item.ItemPath, "*.zip").FirstOrDefault();
            if (File.Exists(item))
            {
                Unzip(item, GlobalConstants.ExtractPatrollerFolderPath);
                DeleteArchiveFolderLayer(GlobalConstants.ExtractPatrollerFolderPath);
            }
            else
            {
                SelfExtract(GlobalConstants.ExtractPatrollerFolderPath);
            }
        }

        /// <summary>
        /// Gets the installer arguments.
        /// </summary>
        /// <returns></returns>
        private string GetInstallerArguments()
        {
            // Every run passes ADD_LOCAL_ALL and REBOOT_OPTION. The install directory is added
            // only for major upgrades; otherwise no directory is passed.
            var installerOptions = new List<string> { ADD_LOCAL_ALL, REBOOT_OPTION };
            if (Item.IsMajorUpgrade)
            {
                installerOptions.Add(string.Format(InstallDirectoryArgument, InstallationPath));
            }
            
            // The options, /qn and the verbose log path go inside the /v"..." value. The log
            // path's quotes are escaped as \" so they survive the nesting, while /debuglog takes
            // DebugLogFilePath on its own.
            return string.Format("/L1033 /s /v\"/qn {0} /L*v \\\"{1}\\\"\" /debuglog\"{2}\"", string.Join(" ", installerOptions), InstallationLogFilePath, DebugLogFilePath);
        }

        /// <summary>
        /// Gets the installer path.
        /// </summary>
        /// <returns>The patroller installer path.</returns>
        private string GetInstallerPath()
        {
            return Path.Combine(GlobalConstants.ExtractPatrollerFolderPath, PATROLLER_INSTALLER_FILE_NAME);
        }
    }
}
