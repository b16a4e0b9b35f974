using System.Collections.Generic;
using TelroTo.Common.Diagnostics;

namespace TelroTo.Business.Diagnostics
{
    /// <summary>
    /// Reads current diagnostics and refreshes the ones computed from disk space, proxy state and
    /// endpoint reachability.
    /// </summary>
    public interface IDiagnosticBusiness
    {
        /// <summary>
        /// Gets the current diagnostics.
        /// </summary>
        /// <returns>A collection of <see cref="DiagnosticEntry"/>.</returns>
        IEnumerable<DiagnosticEntry> GetDiagnostics();

        /// <summary>
        /// Gets the diagnostics by type.
        /// </summary>
        /// <param name="diagnosticTypes">The diagnostic types.</param>
        /// <returns>A collection of <see cref="DiagnosticEntry"/>.</returns>
        IEnumerable<DiagnosticEntry> GetDiagnosticsByType(IEnumerable<DiagnosticType> diagnosticTypes);

        /// <summary>
        /// Refreshes the disk space diagnostic.
        /// </summary>
        void RefreshDiskSpaceDiagnostic();

        /// <summary>
        /// Refreshes the diagnostic for proxy configured and working.
        /// </summary>
        void RefreshProxyConfiguredAndWorkingDiagnostic();

        /// <summary>
        /// Refreshes the endpoints diagnostics.
        /// </summary>
        void RefreshEndpointsDiagnostics();

        /// <summary>
        /// Sets the diagnostic.
        /// </summary>
        /// <param name="diagnosticEntry">The diagnostic entry.</param>
        void SetDiagnostic(DiagnosticEntry diagnosticEntry);
    }
}
