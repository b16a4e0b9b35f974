namespace Lantedor.AutoUpdate.Business.Commands
{
    using TelroTo.Common.CommandStructure;
    using TelroTo.Common.Helpers;
    using TelroTo.Common.Logging;

    /// <summary>
    /// Builds a self-update command with new managers on every call, so no state is shared between
    /// runs.
    /// </summary>
    public class SelfUpdaterCommandManager : ISelfUpdaterCommandManager
    {
        #region Public Methods and Operators

        /// <summary>
        /// Creates the command that runs the self update.
        /// </summary>
        /// <returns>
        /// Fully configured command to run the self update function.
        /// </returns>
        public IBusinessCommand CreateSelfUpdateCommand()
        {
            // One log helper factory is shared by the process and service managers of the same
            // command.
            var logHelperFactory = new LogHelperFactory();
            ICommandParameterManager parameterManager = new CommandParameterManager();
            IProcessManager processManager = new ProcessManager(logHelperFactory);
            IRegistryManager registryManager = new RegistryManager();
            IServiceManager serviceManager = new ServiceManager(logHelperFactory);
            return new SelfUpdateCommand(parameterManager, processManager, registryManager, serviceManager);
        }

        #endregion
    }
}
