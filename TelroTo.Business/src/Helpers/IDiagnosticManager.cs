using System;
using System.Collections.Generic;
using TelroTo.Business.Events;
using TelroTo.Common.Diagnostics;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a diagnostic manager.
    /// </summary>
    public interface IDiagnosticManager
    {
        /// <summary>
        /// The diagnostics changed event.
        /// </summary>
        event EventHandler<DiagnosticChangedEventArgs> DiagnosticsChanged;

        /// <summary>
        /// Gets the diagnostics.
        /// </summary>
        /// <returns>
        /// A collection of <see cref="DiagnosticEntry"/>.
        /// </returns>
        IEnumerable<DiagnosticEntry> GetDiagnostics();

        /// <summary>
        /// Gets the diagnostics by diagnostic codes.
        /// </summary>
        /// <param name="diagnosticCodes">The diagnostic codes.</param>
        /// <returns>A collection of <see cref="DiagnosticEntry"/>.</returns>
        IEnumerable<DiagnosticEntry> GetDiagnosticsByCodes(IEnumerable<DiagnosticCode> diagnosticCodes);

        /// <summary>
        /// Gets the diagnostics by diagnostic types.
        /// </summary>
        /// <param name="diagnosticTypes">The diagnostic types.</param>
        /// <returns>A collection of <see cref="DiagnosticEntry"/>.</returns>
        IEnumerable<DiagnosticEntry> GetDiagnosticsByTypes(IEnumerable<DiagnosticType> diagnosticTypes);

        /// <summary>
        /// Sets the diagnostic.
        /// </summary>
        /// <param name="diagnosticEntry">The diagnostic entry.</param>
        void SetDiagnostic(DiagnosticEntry diagnosticEntry);
    }
}
