/*
 * Decides whether a Windows update item can be installed by comparing the operating system build
 * version from the registry with the item's version. Only an item version strictly newer than the
 * installed one is installable. A missing version on either side, or a build already at or above
 * the item, makes it not installable and adds a detail message to the item.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Business.Validators
{
    public class WindowsUpdateValidator : GpackItemValidator
    {
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;

        public WindowsUpdateValidator(IRegistryManager registryManager, ILogHelperFactory logHelperFactory)
        {
            _registryManager = registryManager;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(WindowsUpdateValidator));
        }
        public override void Validate(GpackItem item)
        {
            // The check's boolean is written onto the item rather than returned.
            item.IsInstallable = VerifyInstallerVersionAgainstInstalledApps(item);
        }

        private bool VerifyInstallerVersionAgainstInstalledApps(GpackItem item)
        {
            var osBuildInformation = _registryManager.GetOperatingSystemBuildInfo();
            // If the build information is null, the null-conditional leaves InstalledVersion null,
            // and the next check then rejects the item.
            item.InstalledVersion = osBuildInformation?.Version;

            if (item.InstalledVersion == null || item.Version == null)
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_WINDOWS_INVALID_VERSION);
                item.AddDetail(CommonResources.STE_FAILURE_WINDOWS_INVALID_VERSION);
                return false;
            }

            // An equal or higher installed build marks the update as already installed. For
            // example, an installed 10.0.19045 against an item of 10.0.19044 is not installable.
            if (item.InstalledVersion.CompareTo(item.Version) >= 0)
            {
                _logger.TraceInformation(CommonResources.STE_FAILURE_WINDOWS_UPDATE_DOWNGRADE);
                item.AddDetail(CommonResources.STE_FAILURE_WINDOWS_UPDATE_DOWNGRADE);
                item.IsInstalled = true;
                return false;
            }

            return true;
        }
    }
}
