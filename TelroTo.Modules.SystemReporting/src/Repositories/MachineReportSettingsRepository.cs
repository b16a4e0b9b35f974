/*
 * Exposes machine report settings by forwarding to the machine settings manager. Load has the
 * manager read the settings, and GetMachineReportSettings returns what the manager currently
 * holds, so reads after Load see the loaded values. Nothing is cached in the repository.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Managers;

namespace TelroTo.Modules.SystemReporting.Repositories
{
    public class MachineReportSettingsRepository : IMachineReportSettingsRepository
    {
        private readonly ILoggerHelper _logger;
        private readonly IMachineReportSettingsManager _machineReportSettingsManager;

        public MachineReportSettingsRepository(
            ILogHelperFactory logHelperFactory,
            IMachineReportSettingsManager machineReportSettingsManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(MachineReportSettingsRepository));
            _machineReportSettingsManager = machineReportSettingsManager;
        }

        public void Load()
        {
            _machineReportSettingsManager.Load();
        }

        public MachineReportSettings GetMachineReportSettings()
        {
            return _machineReportSettingsManager.GetSettings();
        }
    }
}
