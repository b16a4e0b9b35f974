/*
 * Exposes load and get operations for the four report settings types. Each call is delegated to
 * the matching repository passed to the constructor. Each Load only forwards to its repository,
 * and each Get returns whatever that repository supplies. So what a Get returns before the
 * matching Load depends on the repository, not on this class, which keeps no settings state of its
 * own.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Repositories;

namespace TelroTo.Modules.SystemReporting.Business
{
    public class SystemReportingSettingsBusiness : ISystemReportingSettingsBusiness
    {
        private readonly ILoggerHelper _logger;

        private readonly IMachineReportSettingsRepository _machineReportSettingsRepository;
        private readonly IInventoryReportSettingsRepository _inventoryReportSettingsRepository;
        private readonly IDiagnosticReportSettingsRepository _diagnosticReportSettingsRepository;
        private readonly IArchiverStatsReportSettingsRepository _archiverStatsReportSettingsRepository;

        /// <summary>
        /// Dependencies are stored as given with no null checks, so a null repository fails only
        /// when one of its methods is called.
        /// </summary>
        public SystemReportingSettingsBusiness(ILogHelperFactory logHelperFactory, IMachineReportSettingsRepository machineReportSettingsRepository, IInventoryReportSettingsRepository inventoryReportSettingsRepository, IDiagnosticReportSettingsRepository diagnosticReportSettingsRepository, IArchiverStatsReportSettingsRepository archiverStatsReportSettingsRepository)
        {
            // The logger is created under a fixed name.
            _logger = logHelperFactory.CreateLoggerHelper("SystemReportingSettingsBusiness");

            _machineReportSettingsRepository = machineReportSettingsRepository;
            _inventoryReportSettingsRepository = inventoryReportSettingsRepository;
            _diagnosticReportSettingsRepository = diagnosticReportSettingsRepository;
            _archiverStatsReportSettingsRepository = archiverStatsReportSettingsRepository;
        }

        /// <summary>
        /// Load and Get are separate calls for each report type, and any caching happens inside the
        /// repository.
        /// </summary>
        public void LoadMachineReportSettings()
        {
            _machineReportSettingsRepository.Load();
        }

        public void LoadInventoryReportSettings()
        {
            _inventoryReportSettingsRepository.Load();
        }

        public void LoadDiagnosticReportSettings()
        {
            _diagnosticReportSettingsRepository.Load();
        }

        public void LoadArchiverStatsReportSettings()
        {
            _archiverStatsReportSettingsRepository.Load();
        }

        /// <summary>
        /// Returns the repository's result unchanged, with no copy or validation, so a minimum
        /// timeout above the maximum passes through as it is.
        /// </summary>
        public MachineReportSettings GetMachineReportSettings()
        {
            return _machineReportSettingsRepository.GetMachineReportSettings();
        }

        public InventoryReportSettings GetInventoryReportSettings()
        {
            return _inventoryReportSettingsRepository.GetInventoryReportSettings();
        }

        public DiagnosticReportSettings GetDiagnosticReportSettings()
        {
            return _diagnosticReportSettingsRepository.GetDiagnosticReportSettings();
        }

        public ArchiverStatsReportSettings GetArchiverStatsReportSettings()
        {
            return _archiverStatsReportSettingsRepository.GetArchiverStatsReportSettings();
        }
    }
}
