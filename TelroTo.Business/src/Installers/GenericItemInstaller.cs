namespace TelroTo.Business.Installers
{
    using TelroTo.Common.Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Items;
    using TelroTo.Common.Helpers;

    /// <summary>
    /// Generalized installer Used by several components that don't require a special installation logic.
    /// </summary>
    public class GenericItemInstaller : GpackItemInstaller
    {
        #region Constants

        private const int DefaultTimeout = 15 * 60 * 1000; // 15 minutes

        #endregion Constants

        #region Properties 

        /// <summary>
        /// The Gpack Item
        /// </summary>
        public GenericItem Item { get; }

        /// <inheritdoc />
        protected override int TimeToWait => Item?.InstallationTimeout ?? DefaultTimeout;

        /// <inheritdoc />
        protected override string InstallerPath => GetInstallerPath();

        /// <inheritdoc />
        protected override string InstallerArguments => GetInstallerArguments();

        /// <inheritdoc />
        protected override string InstallationDirectoryName => Item.InstallationFolderName;

        /// <inheritdoc />
        protected override string ProductNameRegex => Item.InstallerDisplayNameRegEx;

        /// <inheritdoc />
        protected override string ShortComponentName { get; }

        /// <inheritdoc />
        protected override string LogProductName => Item.ProductId.ToString();

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericItemInstaller"/> class.
        /// </summary>
        /// <param name="gpackItem">The Gpack item</param>
        /// <param name="processManager">The process manager</param>
        /// <param name="gpackManager">The gpack manager</param>
        /// <param name="registryManager">The registry manager</param>
        /// <param name="logHelperFactory"> The logHelperFactory</param>
        /// <param name="installationInformationSerializer">The installation information Serializer</param>
        /// <exception cref="ArgumentNullException">The Gpack item was empty</exception>
        /// <exception cref="ArgumentException">The gpack Item is not valid</exception>
        public GenericItemInstaller(GpackItem gpackItem, IProcessManager processManager ,IGpackManager gpackManager, 
            IRegistryManager registryManager, ILogHelperFactory logHelperFactory, IInstallationInformationSerializer installationInformationSerializer)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer)
        {
            if (gpackItem == null)
            {
                throw new ArgumentNullException(nameof(gpackItem));
            }
            

            // The Item property hides the base one with the GenericItem type; any other item type
            // is rejected here.
            Item = gpackItem as GenericItem ?? throw new ArgumentException("Invalid gpack item type, expecting GenericItem", nameof(gpackItem));

            // Read once at construction; it is null when no installed product matches the regex,
            // for example on a first installation.
            ShortComponentName = RegistryManager.GetProductNamesByProductNameRegex(Item.InstallerDisplayNameRegEx).FirstOrDefault();
        }

        #endregion Constructor

        #region Methods

       
        /// <summary>
        /// Gets the custom installer arguments.
        /// </summary>
        /// <returns> The installer arguments. </returns>
        private string GetInstallerArguments()
        {
            List<string> arguments = new List<string>();

            // The install directory argument is added only when the item names a folder; otherwise
            // placeholder {0} gets an empty string.
            if (!string.IsNullOrWhiteSpace(InstallationDirectoryName))
            {
                arguments.Add(string.Format(InstallDirectoryArgument, InstallationPath));
            }

            // SilentInstallArguments is a format string: {0} gets the directory arguments, {1} the
            // installation log path and {2} the debug log path. Literal braces in it must be
            // doubled, or string.Format throws a FormatException.
            return  string.Format(Item.SilentInstallArguments, string.Join(" ", arguments), InstallationLogFilePath, DebugLogFilePath);
        }

        private string GetInstallerPath()
        {
            return Path.Combine(Item.ItemPath, Item.SetupRelativeFilePath);
        }

        #endregion
    }
}
