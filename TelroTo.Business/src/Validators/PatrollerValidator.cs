/*
 * Decides whether a package for this validator's product may be installed by comparing it with the
 * single matching install in the registry. Validate stores the result of
 * VerifyInstallerVersionAgainstInstalledApps in IsInstallable. That check stops at the first
 * failure: no match, several matches, a missing version, or an installed version at or above the
 * package's. Each failure logs and adds a detail message to the item, and only the last one also
 * sets IsInstalled.
 */
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Validators
{
    /// <summary>
    /// This class validates items of type 
    /// AV Patroller
    /// </summary>
    internal class PatrollerValidator : GpackItemValidator
    {
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;

        public PatrollerValidator(IRegistryManager registryManager, 
            ILogHelperFactory logHelperFactory)
        {
            _registryManager = registryManager;
            _logger = logHelperFactory.CreateLoggerHelper("PatrollerValidator");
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
            // Needs exactly one name like "Lantedor AutoVu Patroller 6.1".
            var productNamesFound = _registryManager.GetProductNamesByProductNameRegex("^(\\s)*Lantedor\\S*\\sAutoVu\\sPatroller\\s\\d+\\.\\d+(\\s)*$");
            if (productNamesFound.Count < 1)
            {
                _logger.TraceWarning(CommonResources.STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED, item.Name);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                return false;
            }
            // Several matches, such as two side-by-side installs, leave the target ambiguous, so
            // no version is read.
            if (productNamesFound.Count > 1)
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_PATROLLER_UPDATE_MULTIPLE_VERSIONS);
                item.AddDetail(CommonResources.STE_FAILURE_PATROLLER_UPDATE_MULTIPLE_VERSIONS);
                return false;
            }
            // InstalledVersion is stored before the null check, so the item keeps the registry's
            // result even when it is null.
            item.InstalledVersion = _registryManager.GetProductVersionByProductName(productNamesFound[0]);

            if (item.InstalledVersion == null || item.Version == null)
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_PATROLLER_INVALID_VERSION);
                item.AddDetail(CommonResources.STE_FAILURE_PATROLLER_INVALID_VERSION);
                return false;
            }

            // A CompareTo result of 0 or more blocks the install: installed 6.2 against package
            // 6.1 gives 1, and 6.1 against 6.1 gives 0, so both end here.
            if (item.InstalledVersion.CompareTo(item.Version) >= 0)
            {
                _logger.TraceInformation(CommonResources.STE_FAILURE_PATROLLER_UPDATE_DOWNGRADE);
                item.AddDetail(CommonResources.STE_FAILURE_PATROLLER_UPDATE_DOWNGRADE);
                item.IsInstalled = true;
                return false;
            }

            return true;
        }
    }
}
