/*
 * Installs the auto-update product itself as a critical item whose installation continues once
 * started. It requires an ApplicationProductItem, takes the installer path from that item, and
 * allows up to twenty minutes for the installer. The target directory is read from the registry
 * entry of the installed product. The silent command line combines the reboot option, that
 * directory and the log paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Business.Helpers;
using TelroTo.Common;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

namespace TelroTo.Business.Installers
{
    internal class SelfUpdaterInstaller : GpackItemInstaller
    {
        private const int TIME_TO_INSTALL = 1200000; //20 minutes
        /// <summary>
        /// Hides the base Item with the concrete type, so the installer path can be read from it.
        /// </summary>
        public new ApplicationProductItem Item { get; }
        protected override string InstallerArguments => GetInstallerArguments();
        protected override string InstallerPath => Item.InstallerPath;
        protected override string InstallationDirectoryName => "Lantedor Auto Update";
        protected override string ProductNameRegex => "^(\\s)*Lantedor\\S*\\sAuto\\sUpdate(\\s)*$";
        protected override string ShortComponentName => "Lantedor Auto Update";
        protected override int TimeToWait => TIME_TO_INSTALL;
        protected override string InstallationPath
        {
            get
            {
                // If no product matches the auto-update name, an installed update-service product
                // is used instead; GetInstallationPathFromDisplayName then receives whichever name
                // was found, or null.
                var productName = RegistryManager.GetProductNamesByProductNameRegex(ProductNameRegex).FirstOrDefault();
                if (string.IsNullOrEmpty(productName))
                {
                    productName = RegistryManager.GetProductNamesByProductNameRegex("^(\\s)*Lantedor\\S*\\sUpdate\\sService(\\s)*$").FirstOrDefault();
                }
                return GetInstallationPathFromDisplayName(productName);
            }
        }
        protected override string LogProductName => "Gau";

        public SelfUpdaterInstaller(GpackItem gpackItem, IProcessManager processManager,
            IGpackManager gpackManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory,
            IInstallationInformationSerializer installationInformationSerializer)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer)
        {
            if (gpackItem == null)
            {
                throw new ArgumentNullException(nameof(gpackItem));
            }

            // Any other item type is rejected here rather than failing later when InstallerPath is
            // read.
            Item = gpackItem as ApplicationProductItem ?? throw new ArgumentException("Invalid gpack item type, expecting ApplicationProductItem", nameof(gpackItem));
            ContinueInstallation = true;
            Critical = true;
        }

        private string GetInstallerArguments()
        {
            List<string> installationOptions = new List<string>
            {
                REBOOT_OPTION,
                String.Format(InstallDirectoryArgument, InstallationPath)
            };
            // {0} is the reboot option and install directory joined by a space, {1} the verbose
            // log file and {2} the debug log. The log path sits in escaped quotes because it is
            // nested inside the quoted /v value.
            return String.Format("/s /v\"/qn {0} /L*v \\\"{1}\\\"\" /debuglog\"{2}\"", string.Join(" ", installationOptions), InstallationLogFilePath, DebugLogFilePath);
        }
    }
}
