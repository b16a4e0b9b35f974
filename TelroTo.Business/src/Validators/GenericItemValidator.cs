/*
 * Decides whether a generic update item may be installed. It finds the product in the registry
 * through a pattern carried by the item, then compares versions. Validate writes the outcome to
 * IsInstallable. VerifyInstallerVersionAgainstInstalledApps stops at the first failing check,
 * logging it and adding a detail message to the item.
 */
using System.Linq;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Validators
{
    /// <summary>
    /// This class validates generic items.
    /// </summary>
    public class GenericItemValidator : GpackItemValidator
    {
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;

        public GenericItemValidator(IRegistryManager registryManager,
            ILogHelperFactory logHelperFactory)
        {
            _registryManager = registryManager;
            _logger = logHelperFactory.CreateLoggerHelper("GenericItemValidator");
        }

        public override void Validate(GpackItem item)
        {
            var genericItem = item as GenericItem;
            // Any item that is not a GenericItem is marked not installable, with no log entry or
            // detail.
            if (genericItem == null)
            {
                item.IsInstallable = false;
                return;
            }
            item.IsInstallable = VerifyInstallerVersionAgainstInstalledApps(genericItem);
        }

        private bool VerifyInstallerVersionAgainstInstalledApps(GenericItem item)
        {
            var productNamesFound = _registryManager.GetProductNamesByProductNameRegex(item.InstallerDisplayNameRegEx);
            if (productNamesFound.Count < 1)
            {
                _logger.TraceWarning(CommonResources.STE_LOG_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED, item.Name);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_PROGRAM_NOT_INSTALLED);
                return false;
            }
            // With several matching names only the first is read, so the order returned by the
            // registry manager decides which install is compared.
            item.InstalledVersion = _registryManager.GetProductVersionByProductName(productNamesFound.First());

            if (item.InstalledVersion == null || item.Version == null)
            {
                _logger.TraceWarning(CommonResources.STE_MESSAGE_FAILURE_INVALID_VERSION);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_INVALID_VERSION);
                return false;
            }

            // Equal counts as already installed: installed 3.1 against package 3.1 fails here and
            // sets IsInstalled, while installed 3.0 against 3.1 passes.
            if (item.InstalledVersion >= item.Version)
            {
                _logger.TraceInformation(CommonResources.STE_MESSAGE_FAILURE_UPDATE_DOWNGRADE);
                item.AddDetail(CommonResources.STE_MESSAGE_FAILURE_UPDATE_DOWNGRADE);
                item.IsInstalled = true;
                return false;
            }

            return true;
        }

    }
}
