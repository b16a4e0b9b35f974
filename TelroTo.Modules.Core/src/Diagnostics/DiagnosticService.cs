using System.Collections.Generic;
using TelroTo.Common.Diagnostics;
using TelroTo.Modules.Core.Services;

namespace TelroTo.Modules.Core.Diagnostics
{
    /// <summary>
    /// Keeps the diagnostics that the services and modules set, for the diagnostic report and the web UI.
    /// </summary>
    public class DiagnosticService : IDiagnosticService
    {
        private readonly DiagnosticsCollector.DiagnosticsCollector _collector = new DiagnosticsCollector.DiagnosticsCollector();

        public IEnumerable<DiagnosticEntry> GetDiagnostics()
        {
            return _collector.GetEntries();
        }

        public void SetDiagnostic(DiagnosticEntry diagnosticEntry)
        {
            _collector.Collect(diagnosticEntry);
        }
    }
}
