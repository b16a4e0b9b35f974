/*
 * Exposes archiver stats report settings to the rest of the module by forwarding to the archiver
 * stats settings manager. Load asks the manager to read the settings, and
 * GetArchiverStatsReportSettings returns whatever the manager currently holds, so calls made after
 * Load see the loaded values. The repository keeps no copy of its own.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Managers;

namespace TelroTo.Modules.SystemReporting.Repositories
{
    public class ArchiverStatsReportSettingsRepository : IArchiverStatsReportSettingsRepository
    {
        private readonly ILoggerHelper _logger;
        private readonly IArchiverStatsReportSettingsManager _archiverStatsReportSettingsManager;

        public ArchiverStatsReportSettingsRepository(
            ILogHelperFactory logHelperFactory,
            IArchiverStatsReportSettingsManager archiverStatsReportSettingsManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ArchiverStatsReportSettingsRepository));
            _archiverStatsReportSettingsManager = archiverStatsReportSettingsManager;
        }

        public void Load()
        {
            _archiverStatsReportSettingsManager.Load();
        }

        public ArchiverStatsReportSettings GetArchiverStatsReportSettings()
        {
            return _archiverStatsReportSettingsManager.GetSettings();
        }
    }
}
