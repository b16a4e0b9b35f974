/*
 * Installs Windows update packages (.msu) from a GPACK item by running wusa. InstallItem checks
 * the installer file, checks for ongoing installations and creates the log folder. It then
 * installs a servicing stack update first when one is present, followed by the main package, and
 * maps wusa exit codes to an InstallationProgress value or a CustomException. Completion is judged
 * by comparing the operating system build version with the item's version.
 */
namespace TelroTo.Business.Installers
{
    using System.IO;
    using System.Linq;
    using Common.Constants;
    using Common.Exceptions;
    using Common.Exceptions.Faults;
    using Common.Logging;
    using Common;
    using Common.Resources;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.Model;
    using TelroTo.Common.Helpers;
    using TelroTo.Business.Model.AsyncResults;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Items;

    /// <summary>
    /// Windows Update installer
    /// </summary>
    public class WindowsUpdateInstaller : GpackItemInstaller
    {
        #region Constants

        /// <summary>
        /// Timeout in milliseconds, 5,400,000, applied separately to each wusa run for the SSU and
        /// the main package.
        /// </summary>
        private const int TIME_TO_WAIT = 90 * 60 * 1000; // 90 minutes
        /// <summary>
        /// Tolerated for the servicing stack update, but raised as an error for the main package.
        /// </summary>
        private const int ERROR_PATCH_ALREADY_APPLIED_WUSA = 0x00240006;
        /// <summary>
        /// Matched against the upper-cased path, so the test is case-insensitive.
        /// </summary>
        private const string SSU_IDENTIFYING_PART = "SSU";

        #endregion Constants

        #region Properties

        /// <inheritdoc />
        protected override string InstallationLogFileName { get; } = "InstallationLog.evt";

        /// <inheritdoc />
        protected override string DebugLogFileName { get; } = "Debug.log";
        
        /// <inheritdoc />
        protected override string InstallationDirectoryName => "Windows Update";

        /// <inheritdoc />
        protected override string InstallationPath
        {
            get
            {
                // The system directory stands in as the installation path for an operating system
                // update.
                return System.Environment.SystemDirectory;
            }
        }

        /// <inheritdoc />
        protected override string InstallerArguments => "/quiet /norestart /log:\"" + InstallationLogFilePath + "\"";

        /// <inheritdoc />
        protected override string InstallerPath => Directory.GetFiles(Item.ItemPath, "*.msu").ToList().FirstOrDefault(x => !x.ToUpperInvariant().Contains(SSU_IDENTIFYING_PART));

        /// <summary>
        /// The directory is scanned again on each read. The test covers the full path returned by
        /// GetFiles, folder included, and "first" follows GetFiles order; InstallerPath takes the
        /// first package that does not match.
        /// </summary>
        private string SsuInstallerPath => Directory.GetFiles(Item.ItemPath, "*.msu").ToList().FirstOrDefault(x => x.ToUpperInvariant().Contains(SSU_IDENTIFYING_PART));

        /// <inheritdoc />
        protected override string LogProductName => "Windows Update";

        /// <inheritdoc />
        protected override string ProductNameRegex => "Windows Update";

        /// <inheritdoc />
        protected override string ShortComponentName => "Windows Update";

        /// <inheritdoc />
        protected override int TimeToWait => TIME_TO_WAIT;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsUpdateInstaller"/> class.
        /// </summary>
        /// <param name="gpackItem">The GpackItem.</param>
        /// <param name="processManager">The process manager.</param>
        /// <param name="gpackManager">The GPACK manager.</param>
        /// <param name="registryManager">The registry manager.</param>
        /// <param name="logHelperFactory">The loghelper factory</param>
        /// <param name="installationInformationSerializer">The installation information Serializer</param>
        public WindowsUpdateInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, 
            ILogHelperFactory logHelperFactory, IInstallationInformationSerializer installationInformationSerializer)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer) 
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override InstallationProgress InstallItem()
        {
            // The order matters: the package must exist and no other installation may be running
            // before the log folder is created and wusa starts.
            ValidateInstallerFileExistence();
            
            CheckForOngoingInstallations();

            CreateInstallationLogFolder();

            // The arguments are logged only after sensitive data has been masked.
            Logger.TraceInformation(CommonResources.STE_LOG_STATING_INSTALLATION_WITH_ARGS, HideSensitiveDataInInstallationArguments(InstallerArguments));
            int exitCode = InstallUpdates();
            return ManageWindowsUpdateExitCode(exitCode);
        }

        /// <inheritdoc />
        public override bool IsInstallationCompleted()
        {
            // Null build info gives a null version through the null-conditional operator.
            var actualBuildVersion = RegistryManager.GetOperatingSystemBuildInfo()?.Version;
            if (actualBuildVersion == null || Item.Version == null)
            {
                // Creates the validations container if it is missing, then records a warning and
                // reports the update as not installed.
                Item.Validations ??= new InstallationValidations();
                Item.Validations.Validations.Add(new InstallationValidationResult(CommonResources.STE_FAILURE_INSTALLATION_FAILED_UNABLE_TO_RETRIEVE_NEW_VERSION,
                    messageType: InstallationValidationResult.MessageType.Warning));
                return false;
            }

            // The new build version is equals to expected Gpack item version , the Update is installed.
            return actualBuildVersion.Equals(Item.Version);
        }

        /// <summary>
        /// Runs the SSU first when one is present. A failing SSU exit code throws from
        /// ManageSsuExitCode, so the main package is not installed.
        /// </summary>
        private int InstallUpdates()
        {
            // Installing SSU first if it's provided in the GPACK
            if (!string.IsNullOrWhiteSpace(SsuInstallerPath))
            {
                Logger.TraceInformation("Installing Servicing Stack Update.");
                int ssuExitCode = InstallMsu(SsuInstallerPath);
                Logger.TraceDebug($"Installation: Servicing Stack Update completed with exit code: {ssuExitCode}.");
                ManageSsuExitCode(ssuExitCode);
            }
            
            int exitCode= InstallMsu(InstallerPath);
            // Only the main package's exit code is added to the item details and returned.
            Item.AddDetail(null, $"Installation: Completed with exit code: {exitCode}");
            return exitCode;
        }

        private void ManageSsuExitCode(int ssuExitCode)
        {
            // The mapping's return value is discarded. An SSU reboot code only sets
            // InstallationNeedsReboot, and the main package still installs.
            if (ssuExitCode != ERROR_PATCH_ALREADY_APPLIED_WUSA)
            {
                ManageWindowsUpdateExitCode(ssuExitCode);
            }
            else
            {
                Logger.TraceInformation("The Servicing Stack Update in the GPACK was already installed.");
            }
        }

        private int InstallMsu(string installerPath)
        {
            // Both runs pass the quoted package path followed by InstallerArguments, so they write
            // to the same log file path.
            return ProcessManager.StartProcess(GlobalConstants.WUSA_EXE_PATH, "\"" + installerPath + "\" " + InstallerArguments, TimeToWait, true);
        }

        /// <summary>
        /// Manages the exit code from Windows Update
        /// </summary>
        /// <param name="exitCode">The exit code</param>
        /// <returns>The installation task information</returns>
        private InstallationProgress ManageWindowsUpdateExitCode(int exitCode)
        {
            // Exit code 0 with a matching build version keeps this default.
            InstallationProgress returnValue = InstallationProgress.Completed;

            // This is a workaround to Windows Update bad agent
            if (exitCode == 0 && !IsInstallationCompleted())
            {
                // An exit code of 0 with a build that does not match is treated as needing a
                // restart. IsInstallationCompleted may also add a warning here.
                Item.InstallationNeedsReboot = true;
                returnValue = InstallationProgress.RestartRequiredToContinue;
            }

            // Windows Update successful reboot
            if (exitCode == ERROR_SUCCESS_REBOOT_REQUIRED_3010 ||
                exitCode == ERROR_SUCCESS_REBOOT_REQUIRED_1641)
            {
                // Both reboot codes mean success pending a restart.
                Item.InstallationNeedsReboot = true;
                returnValue = InstallationProgress.RestartRequiredToContinue;
            }
            else if (exitCode == ERROR_INSTALLATION_TIMED_OUT)
            {
                throw new CustomException(CommonResources.STE_INSTALLATION_FAILED_TIME_OUT, new CustomFault(CommonResources.STE_INSTALLATION_FAILED_TIME_OUT));
            }
            else if(exitCode == ERROR_ONGOING_INSTALLATION_DETECTED ||
                    exitCode == -2145124330)
            {
                var message = string.Format(CommonResources.STE_INSTALLATION_CURRENTLY_RUNNING, Item.Name);
                // The literal code here is handled the same way as a detected ongoing
                // installation.
                throw new CustomException(message, new CustomFault(message));
            }
            else if (exitCode == ERROR_MISSING_DISK_SPACE || exitCode == -2147024784)
            {
                throw new CustomException(CommonResources.STE_LOG_MISSING_DISK_SPACE_INSTALLATION,
                    new CustomFault(CommonResources.STE_LOG_MISSING_DISK_SPACE_INSTALLATION));
            }
            else if (exitCode == ERROR_PATCH_ALREADY_APPLIED_WUSA)
            {
                throw new CustomException(CommonResources.STE_LOG_UPDATE_ALREADY_APPLIED,
                    new CustomFault(CommonResources.STE_LOG_UPDATE_ALREADY_APPLIED));
            }
            else if (exitCode == -2145124329)
            {
                // This literal code is reported as an update that does not apply.
                throw new CustomException(CommonResources.STE_LOG_UPDATE_NOT_APPLICABLE,
                    new CustomFault(CommonResources.STE_LOG_UPDATE_NOT_APPLICABLE));
            }
            else if (exitCode != 0)
            {
                // Something went wrong
                var message = string.Format(CommonResources.STE_INSTALL_FAILED_WITH_EXIT_CODE, exitCode);
                // Any remaining nonzero code fails with the code placed in the message.
                throw new CustomException(message, new CustomFault(message));
            }
            // Reached only for 0 or the two reboot codes.
            return returnValue;
        }

        #endregion
    }
}
