using TelroTo.Common.CommandStructure;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

namespace TelroTo.Business.Commands
{
    /// <summary>
    /// Command manager for Updater Service.
    /// </summary>
    public interface IUpdateServiceCommandManager
    {
        /// <summary>
        /// Create GpackItemValidation command.
        /// </summary>
        /// <param name="serviceManager">The service manager.</param>
        /// <param name="registryManager">The registry manager.</param>
        /// <param name="logHelperFactory">The log helper factory.</param>
        /// <returns></returns>
        IBusinessCommand CreateGpackItemValidationCommand(IServiceManager serviceManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory);
    }
}
