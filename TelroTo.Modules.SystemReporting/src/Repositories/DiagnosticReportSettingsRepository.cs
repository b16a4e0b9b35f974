/*
 * Exposes diagnostic report settings by forwarding to the diagnostic settings manager. Load has
 * the manager read the settings, and GetDiagnosticReportSettings returns what the manager holds at
 * that moment, so the result reflects the latest Load. The repository keeps no copy of its own.
 */
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Managers;

namespace TelroTo.Modules.SystemReporting.Repositories
{
    public class DiagnosticReportSettingsRepository : IDiagnosticReportSettingsRepository
    {
        private readonly ILoggerHelper _logger;
        private readonly IDiagnosticReportSettingsManager _diagnosticReportSettingsManager;

        public DiagnosticReportSettingsRepository(
            ILogHelperFactory logHelperFactory,
            IDiagnosticReportSettingsManager diagnosticReportSettingsManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DiagnosticReportSettingsRepository));
            _diagnosticReportSettingsManager = diagnosticReportSettingsManager;
        }

        public void Load()
        {
            _diagnosticReportSettingsManager.Load();
        }

        public DiagnosticReportSettings GetDiagnosticReportSettings()
        {
            return _diagnosticReportSettingsManager.GetSettings();
        }
    }
}
