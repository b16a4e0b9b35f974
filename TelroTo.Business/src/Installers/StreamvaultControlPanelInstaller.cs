namespace TelroTo.Business.Installers
{
    using Common.Logging;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Items;
    using System.Collections.Generic;
    using System.IO;
    using Common.Helpers;

    /// <summary>
    /// StreamVault Control Panel Installer.
    /// </summary>
    public class StreamvaultControlPanelInstaller : StreamvaultInstaller
    {
        #region Constants

        /// <summary>
        /// Relative to the item folder; GetInstallerPath joins it onto Item.ItemPath.
        /// </summary>
        internal const string STREAMVAULT_CONTROL_PANEL_INSTALLER = @"setup.exe";

        #endregion

        #region Properties

        /// <inheritdoc />
        protected override List<string> ProgramsToCloseBeforeInstallation => new List<string>() { "SVControlPanel" };

        /// <inheritdoc />
        protected override string InstallerArguments => GetInstallerArguments();

        /// <inheritdoc />
        protected override string InstallationDirectoryName => "Lantedor Streamvault Control Panel";

        /// <inheritdoc />
        protected override string InstallerPath => GetInstallerPath();

        /// <inheritdoc />
        protected override string ProductNameRegex => @"^(\s)*Lantedor\S*\s(Streamvault|SV|StreamVault)\sControl\sPanel(\s)*$";

        /// <inheritdoc />
        protected override string ShortComponentName => "Lantedor Streamvault Control Panel";

        /// <inheritdoc />
        protected override string LogProductName => "SvControlPanel";

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamvaultControlPanelInstaller"/> class.
        /// </summary>
        /// <param name="gpackItem">The GpackItem.</param>
        /// <param name="processManager">The process manager.</param>
        /// <param name="gpackManager">The GPACK manager.</param>
        /// <param name="registryManager">The registry manager.</param>
        /// <param name="logHelperFactory"> The logHelperFactory</param>
        /// <param name="installationInformationSerializer">The Installation Information Serializer</param>
        public StreamvaultControlPanelInstaller(GpackItem gpackItem, IProcessManager processManager,IGpackManager gpackManager, IRegistryManager registryManager, 
            ILogHelperFactory logHelperFactory, IInstallationInformationSerializer installationInformationSerializer)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer)
        {
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Gets the custom installer arguments.
        /// </summary>
        /// <returns> The installer arguments. </returns>
        private string GetInstallerArguments()
        {
            // /s runs the wrapper silently and /v forwards the quoted MSI options: /qn for no UI,
            // REBOOT=R to suppress restarts and /L*v for verbose logging. The inner quotes are
            // escaped as \" so log paths with spaces survive both levels of quoting.
            return $"/s /v\"/qn REBOOT=R /L*v \\\"{InstallationLogFilePath}\\\"\"  /debuglog\"{DebugLogFilePath}\"";
        }

        /// <summary>
        /// Gets the installer path.
        /// </summary>
        /// <returns> The installer path. </returns>
        private string GetInstallerPath()
        {
            return Path.Combine(Item.ItemPath, STREAMVAULT_CONTROL_PANEL_INSTALLER);
        }

        #endregion
    }
}
