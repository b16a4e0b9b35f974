/*
 * Exposes inventory report settings by forwarding to the inventory settings manager. Load has the
 * manager read the settings, and GetInventoryReportSettings returns what the manager holds at that
 * moment, so values read after Load are the loaded ones. Nothing is cached here.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Managers;

namespace TelroTo.Modules.SystemReporting.Repositories
{
    public class InventoryReportSettingsRepository : IInventoryReportSettingsRepository
    {
        private readonly ILoggerHelper _logger;
        private readonly IInventoryReportSettingsManager _inventoryReportSettingsManager;

        public InventoryReportSettingsRepository(
            ILogHelperFactory logHelperFactory,
            IInventoryReportSettingsManager inventoryReportSettingsManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(InventoryReportSettingsRepository));
            _inventoryReportSettingsManager = inventoryReportSettingsManager;
        }

        public void Load()
        {
            _inventoryReportSettingsManager.Load();
        }

        public InventoryReportSettings GetInventoryReportSettings()
        {
            return _inventoryReportSettingsManager.GetSettings();
        }
    }
}
