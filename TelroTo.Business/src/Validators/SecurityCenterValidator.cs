/*
 * Shared base for the server-product validators, whose subclasses add only constructors. Validate
 * requires two checks in order: IsGscInstallable, which refuses when a watchdog service is set to
 * start automatically, then a registry version comparison. Because && short-circuits, a blocked
 * service check skips the registry lookup and leaves InstalledVersion untouched. An exception from
 * either check marks the item not installable before it propagates to the caller.
 */
using System;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Validators
{
    /// <summary>
    /// This class validates items of type 
    /// Security Center
    /// </summary>
    internal abstract class SecurityCenterValidator : GpackItemValidator
    {
        protected readonly ILoggerHelper _logger;
        protected readonly IRegistryManager _registryManager;
        protected readonly IServiceManager _serviceManager;


        public SecurityCenterValidator(IServiceManager serviceManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory)
        {
            _serviceManager = serviceManager;
            _registryManager = registryManager;
            // The logger category is the same for every subclass.
            _logger = logHelperFactory.CreateLoggerHelper("SecurityCenterValidator");
        }

        public override void Validate(GpackItem item)
        {
            try
            {
                item.IsInstallable = IsGscInstallable(item) && VerifyInstallerVersionAgainstInstalledApps(item);
            }
            catch (Exception)
            {
                // The item is reset so a failed validation never leaves it installable; the
                // exception is then rethrown unchanged.
                item.IsInstallable = false;
                throw;
            }
        }

        /// <summary>
        /// This method is virtual, so a subclass can replace the pre-install service check.
        /// </summary>
        protected virtual bool IsGscInstallable(GpackItem item)
        {
            if (IsProductActive("Lantedor Watchdog"))
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_GSC_UPDATE_OTHER_APPLICATION);
                item.AddDetail(CommonResources.STE_OTHER_SOFTWARE_PREVENTS_INSTALLATION);
                return false;
            }
            return true;
        }


        private bool IsProductActive(string productName)
        {
            var productStartupType = _serviceManager.GetStartupType(productName);
            // Only these two startup types count as active; every other value the service manager
            // returns lets the check pass.
            return productStartupType == StartupType.AutomaticAndRunning || productStartupType == StartupType.AutomaticButOnDelay;
        }
        
        private bool VerifyInstallerVersionAgainstInstalledApps(GpackItem item)
        {
            // Allows an optional "LTS" suffix, e.g. "Lantedor Security Center 5.10 LTS".
            var productNamesFound = _registryManager.GetProductNamesByProductNameRegex("^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)*(\\s+LTS)?(\\s)*$");
            // Several matches are allowed here, and the registry manager reduces the list to one
            // version.
            if (productNamesFound.Count < 1)
            {
                _logger.TraceWarning(CommonResources.STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED, item.Name);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                return false;
            }
            item.InstalledVersion = _registryManager.GetProductVersionByProductNames(productNamesFound);

            if (item.InstalledVersion == null || item.Version == null)
            {
                _logger.TraceWarning(CommonResources.STE_FAILURE_GSC_INVALID_VERSION);
                item.AddDetail(CommonResources.STE_FAILURE_GSC_INVALID_VERSION);
                return false;
            }

            // Installed 5.10 against package 5.9 gives 1, so the item is already installed and not
            // installable.
            if (item.InstalledVersion.CompareTo(item.Version) >= 0)
            {
                _logger.TraceInformation(CommonResources.STE_FAILURE_GSC_UPDATE_DOWNGRADE);
                item.AddDetail(CommonResources.STE_FAILURE_GSC_UPDATE_DOWNGRADE);
                item.IsInstalled = true;
                return false;
            }

            return true;
        }
    }
}
