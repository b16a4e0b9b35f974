/*
 * Installs the agent by running a setup executable straight from the package folder, with no
 * extraction step. The overridden properties give the base installer its settings: the installer
 * path comes from the item version, the arguments are built from base-provided paths, and the
 * agent process is named for closing. Each property value is recomputed on every read rather than
 * cached.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

namespace TelroTo.Business.Installers
{
    /// <summary>
    /// Installs the availability monitor agent from a versioned executable in the package folder.
    /// </summary>
    public class SystemAvailabilityMonitorAgentInstaller : GpackItemInstaller
    {
        #region Private Members

        /// <summary>
        /// The {0} slot takes Item.Version, and the path is built without checking that the file
        /// exists or searching for another name.
        /// </summary>
        private const string HMA_INSTALLER_FILE_NAME = "LantedorSAMASetup_{0}.exe";

        /// <summary>
        /// 1000 ms * 60 * 20 = 1,200,000 ms.
        /// </summary>
        private const int TIME_TO_WAIT = 1000 * 60 * 20; // 20 minutes

        #endregion

        #region Protected Properties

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
                // The folder name carries no version, so unlike Patroller every version installs
                // to the same folder.
                return "Lantedor SAMA";
            }
        }

        protected override string InstallerPath
        {
            get
            {
                return GetInstallerPath();
            }
        }

        [ExcludeFromCodeCoverage]
        protected override string ProductNameRegex
        {
            get
            {
                // The pattern allows no version number and no trailing whitespace, so a product
                // name is matched only when it ends exactly at "Agent".
                return "^(\\s)*Lantedor\\S*\\sSystem\\sAvailability\\sMonitor\\sAgent$";
            }
        }

        protected override List<string> ProgramsToCloseBeforeInstallation
        {
            get
            {
                // The agent's process name, closed so the setup can replace its files.
                return new List<string> { "Lantedor.HealthMonitor.Agent" };
            }
        }

        [ExcludeFromCodeCoverage]
        protected override string ShortComponentName
        {
            get
            {
                return "Lantedor System Availability Monitor Agent";
            }
        }

        protected override int TimeToWait
        {
            get
            {
                return TIME_TO_WAIT;
            }
        }

        protected override string LogProductName => "Sama";

        #endregion


        #region CTR

        [ExcludeFromCodeCoverage]
        public SystemAvailabilityMonitorAgentInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory, IInstallationInformationSerializer installationInformationSerializer) :
            base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer)
        {
            ContinueInstallation = true;
        }

        #endregion

        #region Privates

        /// <summary>
        /// Gets the installer path.
        /// </summary>
        /// <returns></returns>
        private string GetInstallerPath()
        {
            // Example: Version 2.1 gives "LantedorSAMASetup_2.1.exe" inside the item path.
            return Path.Combine(Item.ItemPath, string.Format(HMA_INSTALLER_FILE_NAME, Item.Version));
        }

        /// <summary>
        /// Gets the installer arguments.
        /// </summary>
        /// <returns></returns>
        private string GetInstallerArguments()
        {
            // The install directory is always passed, unlike Patroller which passes it only on
            // major upgrades.
            var options = new List<string>()
            {
                REBOOT_OPTION,
                string.Format(InstallDirectoryArgument, InstallationPath)
            };

            // Example: with options "A B", log path L and debug path D this gives /s /v"/qn A B
            // /L*v \"L\"" /debuglog"D". Unlike Patroller, no /L1033 language switch is passed.
            return string.Format("/s /v\"/qn {0} /L*v \\\"{1}\\\"\" /debuglog\"{2}\"", string.Join(" ", options), InstallationLogFilePath, DebugLogFilePath);
        }
        #endregion
    }
}
