using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

namespace TelroTo.Business.Validators
{
    /// <summary>
    /// This class validates items of type 
    /// Security Center CU
    /// </summary>
    internal class SecurityCenterCuValidator : SecurityCenterValidator
    {
        /// <summary>
        /// Adds no rules of its own; all checks come from SecurityCenterValidator.
        /// </summary>
        public SecurityCenterCuValidator(IServiceManager serviceManager, IRegistryManager registryManager,
            ILogHelperFactory logHelperFactory) : base(serviceManager, registryManager, logHelperFactory)
        {
        }
    }
}
