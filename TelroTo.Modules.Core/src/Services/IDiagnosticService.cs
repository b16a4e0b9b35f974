using System.Collections.Generic;
using TelroTo.Common.Diagnostics;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// The update service's current diagnostics, one per diagnostic code.
    /// </summary>
    public interface IDiagnosticService
    {
        IEnumerable<DiagnosticEntry> GetDiagnostics();

        /// <summary>Records the entry; it replaces the one of the same code.</summary>
        void SetDiagnostic(DiagnosticEntry diagnosticEntry);
    }
}
