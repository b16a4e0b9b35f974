/*
 * Decides whether a control-panel package may be installed by comparing it with the first matching
 * install in the registry. Validate stores the result of
 * VerifyInstallerVersionAgainstInstalledApps in IsInstallable. Failures for no match, a missing
 * version, or an install at or above the package's are logged and added to the item as details.
 */
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Validators
{
    /// <summary>
    /// This class validates items of type 
    /// Streamvault
    /// </summary>
    public class StreamvaultValidator : GpackItemValidator
    {
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;

        public StreamvaultValidator(IRegistryManager registryManager, 
            ILogHelperFactory logHelperFactory)
        {
            _registryManager = registryManager;
            _logger = logHelperFactory.CreateLoggerHelper("StreamvaultValidator");
        }

        public override void Validate(GpackItem item)
        {
            item.IsInstallable = VerifyInstallerVersionAgainstInstalledApps(item);
        }

        private bool VerifyInstallerVersionAgainstInstalledApps(GpackItem item)
        {
            // Three spellings of the product are accepted, and surrounding whitespace is allowed.
            var productNamesFound = _registryManager.GetProductNamesByProductNameRegex("^(\\s)*Lantedor\\S*\\s(Streamvault|SV|StreamVault)\\sControl\\sPanel(\\s)*$");
            if(productNamesFound.Count < 1) {
                _logger.TraceWarning(CommonResources.STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED, 
                    item.Name);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                return false;
            }

            // Several matches are not rejected; only the first name's version is read.
            item.InstalledVersion = _registryManager.GetProductVersionByProductName(productNamesFound[0]);

            if(item.InstalledVersion == null || item.Version == null) {
                _logger.TraceWarning(CommonResources.STE_MESSAGE_FAILURE_STREAMVAULT_INVALID_VERSION);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_STREAMVAULT_INVALID_VERSION);
                return false;
            }

            // Installed 2.0 against package 2.1 passes, while 2.1 against 2.1 marks the item
            // installed and blocks it.
            if(item.InstalledVersion.CompareTo(item.Version) >= 0) {
                _logger.TraceInformation(CommonResources.STE_MESSAGE_FAILURE_STREAMVAULT_UPDATE_DOWNGRADE);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_STREAMVAULT_UPDATE_DOWNGRADE);
                item.IsInstalled = true;
                return false;
            }

            return true;
        }
    }
}
