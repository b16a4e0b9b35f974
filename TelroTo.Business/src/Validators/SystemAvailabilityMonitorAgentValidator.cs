/*
 * Decides whether an agent package may be installed by comparing it with the one agent install
 * found in the registry. Validate stores the result of VerifyInstallerVersionAgainstInstalledApps
 * in IsInstallable. That method fails at the first of four checks: no match, more than one match,
 * a missing version, or an install at or above the package's. Each failure logs and adds a detail
 * message, and only the last one sets IsInstalled.
 */
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Validators
{
    /// <summary>
    /// This class validates items of type 
    /// System Availability Monitor (SAM) Agent
    /// </summary>
    internal class SystemAvailabilityMonitorAgentValidator : GpackItemValidator
    {
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;

        public SystemAvailabilityMonitorAgentValidator(IRegistryManager registryManager,
            ILogHelperFactory logHelperFactory)
        {
            _registryManager = registryManager;
            _logger = logHelperFactory.CreateLoggerHelper("SystemAvailabilityMonitorAgentValidator");
        }

        public override void Validate(GpackItem item)
        {
            item.IsInstallable = VerifyInstallerVersionAgainstInstalledApps(item);
        }

        /// <summary>
        /// Verify installer version against installed apps.
        /// </summary>
        private bool VerifyInstallerVersionAgainstInstalledApps(GpackItem item)
        {
            // The pattern has no version number and no allowance for trailing whitespace, so a
            // name with trailing spaces does not match.
            var productNamesFound = _registryManager.GetProductNamesByProductNameRegex("^(\\s)*Lantedor\\S*\\sSystem\\sAvailability\\sMonitor\\sAgent$");
            if (productNamesFound.Count < 1)
            {
                _logger.TraceWarning(CommonResources.STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED, item.Name);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                return false;
            }
            // Two matching names make the install ambiguous, so no version is read.
            if (productNamesFound.Count > 1)
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_SAM_UPDATE_MULTIPLE_VERSIONS);
                item.AddDetail(CommonResources.STE_FAILURE_SAM_UPDATE_MULTIPLE_VERSIONS);
                return false;
            }
            item.InstalledVersion = _registryManager.GetProductVersionByProductName(productNamesFound[0]);

            if (item.InstalledVersion == null || item.Version == null)
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_SAM_INVALID_VERSION);
                item.AddDetail(CommonResources.STE_FAILURE_SAM_INVALID_VERSION);
                return false;
            }

            // Installed 1.4 against package 1.3 gives 1, so the item counts as installed and is
            // not installable.
            if (item.InstalledVersion.CompareTo(item.Version) >= 0)
            {
                _logger.TraceInformation(CommonResources.STE_FAILURE_SAM_UPDATE_DOWNGRADE);
                item.AddDetail(CommonResources.STE_FAILURE_SAM_UPDATE_DOWNGRADE);
                item.IsInstalled = true;
                return false;
            }

            return true;
        }

    }
}
