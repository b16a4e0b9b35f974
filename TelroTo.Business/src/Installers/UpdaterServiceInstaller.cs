/*
 * Installs the update service itself, but InstallItem does not run the installer. It checks that
 * UpdateToolInstallation has a subscriber, creates the log folder and stores the computed
 * arguments on the item. It then raises the event with ReadyForInstallation so that the subscriber
 * carries out the install. The arguments combine extra options from the configuration manager, the
 * reboot option and the install directory, escaped one level deeper than in the installers that
 * run setup directly.
 */
namespace TelroTo.Business.Installers
{
    using System;
    using System.Collections.Generic;

    using TelroTo.Business.Configurations;
    using TelroTo.Business.Exceptions;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.Model;
    using TelroTo.Business.Model.Events;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Items;
    using TelroTo.Common;
    using TelroTo.Common.Helpers;
    using TelroTo.Common.Logging;
    using TelroTo.Common.Resources;

    public class UpdaterServiceInstaller : GpackItemInstaller
    {
        public ApplicationProductItem Item { get; }

        protected override string InstallerArguments => GetInstallerArguments();

        /// <summary>
        /// At run time this reads INSTALLDIR=\\\"{0}\\\", which matches the deeper escaping of the
        /// log path in GetInstallerArguments.
        /// </summary>
        protected override string InstallDirectoryArgument => "INSTALLDIR=\\\\\\\"{0}\\\\\\\"";

        /// <summary>
        /// The installer path comes straight from the item, not from an extraction folder.
        /// </summary>
        protected override string InstallerPath => Item.InstallerPath;

        protected override string InstallationDirectoryName
        {
            get
            {
                return "Lantedor Update Service";
            }
        }

        protected override string ProductNameRegex => "^(\\s)*Lantedor\\S*\\sUpdate\\sService(\\s)*$";

        protected override string ShortComponentName
        {
            get
            {
                return "Lantedor Update Service";
            }
        }

        protected override string LogProductName => "Gus";

        private readonly IUpdaterServiceConfigurationManager _updaterServiceConfigurationManager;

        public event EventHandler<GpackItemProgressArgs> UpdateToolInstallation;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdaterServiceInstaller"/> class.
        /// </summary>
        /// <param name="gpackItem">The gpack item.</param>
        /// <param name="processManager">The process manager.</param>
        /// <param name="gpackManager">The gPack manager.</param>
        /// <param name="registryManager">The registry manager.</param>
        /// <param name="logHelperFactory">The log helper factory.</param>
        /// <param name="updaterServiceConfigurationManager"></param>
        /// <param name="installationInformationSerializer"></param>
        /// <exception cref="System.ArgumentNullException">gpackItem</exception>
        /// <exception cref="System.ArgumentException">Invalid gpack item type, expecting ApplicationProductItem - gpackItem</exception>
        public UpdaterServiceInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory, 
            IUpdaterServiceConfigurationManager updaterServiceConfigurationManager, IInstallationInformationSerializer installationInformationSerializer) : 
            base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer)
        {
            // These checks run after the base constructor has already received gpackItem. The item
            // type is checked last, after the fields and flags are set.
            if (gpackItem == null)
            {
                throw new ArgumentNullException(nameof(gpackItem));
            }

            Item = gpackItem as ApplicationProductItem;
            _updaterServiceConfigurationManager = updaterServiceConfigurationManager;
            ContinueInstallation = false;
            InvokeInstallationResult = false;
            Critical = true;

            if (Item == null)
            {
                throw new ArgumentException($"Invalid gpack item type, expecting {nameof(ApplicationProductItem)}", nameof(gpackItem));
            }
        }

        /// <summary>
        /// Installs the item.
        /// </summary>
        /// <exception cref="System.InvalidOperationException"></exception>
        public override InstallationProgress InstallItem()
        {
            // Checked before any side effect, so no log folder is created and no arguments are
            // stored when nobody is listening.
            if (UpdateToolInstallation == null)
            {
                throw new InvalidOperationException(CommonResources.STE_MISSING_HANDLER_IN_APPLICATION_INSTALLER);
            }

            CreateInstallationLogFolder();

            // Arguments are computed at this point, so the subscriber receives the final string
            // with the current log and install paths.
            Item.InstallerArguments = InstallerArguments;

            UpdateToolInstallation(this, new GpackItemProgressArgs
            {
                Details = string.Empty,
                GpackItem = Item,
                InstallationProgress = InstallationProgress.ReadyForInstallation
            });

            // This is not an install outcome: the method never reports success or failure itself.
            return InstallationProgress.ReadyForInstallation;
        }

        private string GetInstallerArguments()
        {
            var ouptions = GetInstallerOptions();
            // At run time this reads /s /v""/qn {0} /L*v \\\"{1}\\\""" /debuglog""{2}"": quotes
            // are doubled, and the log path is escaped as \\\".
            return string.Format("/s /v\"\"/qn {0} /L*v \\\\\\\"{1}\\\\\\\"\"\" /debuglog\"\"{2}\"\"", string.Join(" ", ouptions), InstallationLogFilePath, DebugLogFilePath);
        }

        private List<string> GetInstallerOptions()
        {
            var installerOptions = new List<string>();

            // Configuration extras come first, then the reboot option, then INSTALLDIR. For extras
            // ["A=1"], the options read "A=1", REBOOT_OPTION, INSTALLDIR=\\\"path\\\", joined by
            // spaces in that order.
            installerOptions.AddRange(_updaterServiceConfigurationManager.GetAdditionnalInformation());

            installerOptions.Add(REBOOT_OPTION);
            installerOptions.Add(string.Format(InstallDirectoryArgument, InstallationPath));

            return installerOptions;
        }
    }
}
