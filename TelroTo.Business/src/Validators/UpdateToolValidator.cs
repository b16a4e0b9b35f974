/*
 * Validates an update-tool package in two steps. Validate first reads the installed version by the
 * exact product name given at construction and sets IsInstalled from a comparison that tolerates
 * nulls. IsItemInstallable then requires a registry entry matching the update-service pattern and
 * an installed version older than the package's. IsInstalled is set before, and independently of,
 * the installability check.
 */
using System;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Validators
{
    public class UpdateToolValidator : GpackItemValidator
    {
        private readonly ILoggerHelper _logger;
        private readonly string _productName;
        private readonly IRegistryManager _registryManager;

        public UpdateToolValidator(IRegistryManager registryManager,
            string productName,
            ILogHelperFactory logHelperFactory)
        {
            _registryManager = registryManager;
            _productName = productName;
            _logger = logHelperFactory.CreateLoggerHelper("UpdateToolValidator");
        }

        public override void Validate(GpackItem item)
        {
            item.InstalledVersion = GetInstalledVersion(_productName);
            // A missing installed version with a known package version gives -1, so the item is
            // not marked installed.
            item.IsInstalled = CompareVersions(item.InstalledVersion, item.Version) >= 0;

            item.IsInstallable = IsItemInstallable(item);
        }

        private bool IsItemInstallable(GpackItem item)
        {
            var productNamesFound = _registryManager.GetProductNamesByProductNameRegex("^(\\s)*Lantedor\\S*\\sUpdate\\sService(\\s)*$");
            if(productNamesFound.Count < 1)
            {
                _logger.TraceWarning(CommonResources.STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED, item.Name);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                return false;
            }
            // This is reached only after the service is found; a false result adds the up-to-date
            // detail.
            var str = ValidateVersion(item.InstalledVersion, item.Version);
            if(!str)
            {
               item.AddDetail(CommonResources.STE_ITEM_ALREADY_UP_TO_DATE); 
            }
            return str;
        }

        /// <summary>
        /// Null sorts lowest: (null, 2.0) gives -1, (2.0, null) gives 1, and two nulls give 0.
        /// </summary>
        internal static int CompareVersions(Version version1, Version version2)
        {
            if (version1 == null && version2 == null)
                return 0;
            if (version1 == null)
                return -1;
            if (version2 == null)
                return 1;
            return version1.CompareTo(version2);
        }

        internal bool ValidateVersion(Version installedVersion, Version versionToInstall)
        {
            // With both versions null this yields 0, so the item is refused as up to date.
            if (CompareVersions(installedVersion, versionToInstall) >= 0)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_EARLIER_VERSION, _productName,
                    installedVersion, versionToInstall);
                return false;
            }
            return true;
        }

        private Version GetInstalledVersion(string productName)
        {
            return _registryManager.GetProductVersionByProductName(productName);
        }   
    }
}
