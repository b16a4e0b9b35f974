namespace TelroTo.Business.Installers
{
    using Common.Logging;
    using Common.Helpers;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Items;

    /// <summary>
    /// Base installer for Streamvault components.
    /// </summary>
    public abstract class StreamvaultInstaller : GpackItemInstaller
    {

        #region Constants

        /// <summary>
        /// 15 * 60 * 1000 = 900000 milliseconds, the wait limit for every Streamvault setup.
        /// </summary>
        private const int TIME_TO_WAIT = 15 * 60 * 1000; // 15 minutes

        #endregion

        #region Properties

        /// <inheritdoc />
        protected override int TimeToWait => TIME_TO_WAIT;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamvaultInstaller"/> class.
        /// </summary>
        /// <param name="gpackItem">The GpackItem.</param>
        /// <param name="processManager">The process manager.</param>
        /// <param name="gpackManager">The GPACK manager.</param>
        /// <param name="registryManager">The registry manager.</param>
        /// <param name="logHelperFactory"> The log helper factory.</param>
        /// <param name="installationInformationSerializer">The installation information Serializer</param>
        protected StreamvaultInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager, 
            IRegistryManager registryManager, ILogHelperFactory logHelperFactory, IInstallationInformationSerializer installationInformationSerializer)
            : base(gpackItem, processManager, gpackManager, registryManager, logHelperFactory, installationInformationSerializer)
        {
            // Set for every Streamvault component, so each derived installer inherits this setting
            // from the base.
            ContinueInstallation = true;
        }

        #endregion
    }
}
