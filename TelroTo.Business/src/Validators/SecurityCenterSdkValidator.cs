/*
 * Checks an SDK package against the registry. Validate stores in IsInstallable whether a matching
 * install exists, a version can be read for it, and that version is older than the package's. Each
 * failure logs, adds a detail message and returns false. An equal or newer install also sets
 * IsInstalled.
 */
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Validators
{
    /// <summary>
    /// This class validates items of type 
    /// Security Center SDK
    /// </summary>
    internal class SecurityCenterSdkValidator : GpackItemValidator
    {
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;

        public SecurityCenterSdkValidator(IRegistryManager registryManager, ILogHelperFactory logHelperFactory)
        {
            _registryManager = registryManager;
            _logger = logHelperFactory.CreateLoggerHelper("SecurityCenterSdkValidator");
        }

        public override void Validate(GpackItem item)
        {
            item.IsInstallable = VerifyInstallerVersionAgainstInstalledApps(item);
        }

        private bool VerifyInstallerVersionAgainstInstalledApps(GpackItem item)
        {
            // Accepts an optional "LTS" before "SDK", e.g. "Lantedor Security Center 5.10 LTS SDK".
            var productNamesFound = _registryManager.GetProductNamesByProductNameRegex("^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)+(LTS\\s+)?SDK(\\s)*$");
            // Unlike the single-install validators, this one accepts several matches.
            if (productNamesFound.Count < 1)
            {
                _logger.TraceWarning(CommonResources.STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED, item.Name);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                return false;
            }
            // The whole match list goes to the registry manager, which returns one version for all
            // of them; a null result fails the check below.
            item.InstalledVersion = _registryManager.GetProductVersionByProductNames(productNamesFound);
            if (item.InstalledVersion == null || item.Version == null)
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_SDK_INVALID_VERSION);
                item.AddDetail(CommonResources.STE_FAILURE_SDK_INVALID_VERSION);
                return false;
            }

            // Installed 5.10 against package 5.10 gives 0, so the item is marked installed and not
            // installable.
            if (item.InstalledVersion.CompareTo(item.Version) >= 0)
            {
                _logger.TraceInformation(CommonResources.STE_FAILURE_SDK_UPDATE_DOWNGRADE);
                item.AddDetail(CommonResources.STE_FAILURE_SDK_UPDATE_DOWNGRADE);
                item.IsInstalled = true;
                return false;
            }
            return true;
        }
    }
}
