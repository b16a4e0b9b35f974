/*
 * Factory that hands out a new item validation command for the given managers and logger factory.
 */
using TelroTo.Common.CommandStructure;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Business.Commands
{
    public class UpdateServiceCommandManager : IUpdateServiceCommandManager
    {
        [ExcludeFromCodeCoverage]
        public IBusinessCommand CreateGpackItemValidationCommand(IServiceManager serviceManager,
            IRegistryManager registryManager, ILogHelperFactory logHelperFactory)
        {
            // The factory's parameter order differs from the constructor's, so the registry and
            // service managers are passed in swapped positions.
            return new GpackItemValidationCommand(registryManager, serviceManager, logHelperFactory);
        }
    }
}
