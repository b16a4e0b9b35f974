/*
 * Checks a package for a mobile server product against the one matching install in the registry.
 * Validate copies the boolean from VerifyInstallerVersionAgainstInstalledApps into IsInstallable.
 * That method fails fast on no match, more than one match, an unknown version, or an installed
 * version not older than the package's. It logs each failure and adds a detail message to the
 * item.
 */
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Validators
{
    /// <summary>
    /// This class validates items of type 
    /// Security Center Mobile
    /// </summary>
    internal class SecurityCenterMobileValidator : GpackItemValidator
    {
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;

        public SecurityCenterMobileValidator(IRegistryManager registryManager, ILogHelperFactory logHelperFactory)
        {
            _registryManager = registryManager;
            _logger = logHelperFactory.CreateLoggerHelper("SecurityCenterMobileValidator");
        }

        public override void Validate(GpackItem item)
        {
            item.IsInstallable = VerifyInstallerVersionAgainstInstalledApps(item);
        }

        private bool VerifyInstallerVersionAgainstInstalledApps(GpackItem item)
        {
            // Expects one installed name like "Lantedor Security Center Mobile Server 5.9";
            // surrounding whitespace is allowed.
            var productNamesFound = _registryManager.GetProductNamesByProductNameRegex("^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\sMobile\\sServer\\s\\d+\\.\\d+(\\s)*$");

            if (productNamesFound.Count < 1)
            {
                _logger.TraceWarning(CommonResources.STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED, item.Name);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                return false;
            }
            // More than one matching name is refused outright, and no version is read in that
            // case.
            if (productNamesFound.Count > 1)
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_MOBILE_UPDATE_MULTIPLE_VERSIONS);
                item.AddDetail(CommonResources.STE_FAILURE_MOBILE_UPDATE_MULTIPLE_VERSIONS);
                return false;
            }
            // This is reached only with exactly one match, so index 0 is the only entry.
            item.InstalledVersion = _registryManager.GetProductVersionByProductName(productNamesFound[0]);

            // A missing version on either side fails the item and leaves IsInstalled unchanged.
            if (item.InstalledVersion == null || item.Version == null)
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_MOBILE_INVALID_VERSION);
                item.AddDetail(CommonResources.STE_FAILURE_MOBILE_INVALID_VERSION);
                return false;
            }

            // Installed 5.9 against package 5.10 gives CompareTo below 0 and passes. Installed
            // 5.10 against 5.10 gives 0, so the item counts as installed and is blocked.
            if (item.InstalledVersion.CompareTo(item.Version) >= 0)
            {
                _logger.TraceInformation(CommonResources.STE_FAILURE_MOBILE_UPDATE_DOWNGRADE);
                item.AddDetail(CommonResources.STE_FAILURE_MOBILE_UPDATE_DOWNGRADE);
                item.IsInstalled = true;
                return false;
            }

            return true;
        }


    }
}
