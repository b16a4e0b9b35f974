using TelroTo.Common.Diagnostics;
using System.Collections.Generic;
using TelroTo.Business.Model.Alerts;

namespace TelroTo.Business.Alerts
{
    /// <summary>
    /// The interface for a diagnostic alert business.
    /// </summary>
    public interface IDiagnosticAlertBusiness
    {
        /// <summary>
        /// Gets the diagnostic alerts.
        /// </summary>
        /// <param name="diagnosticTypes">The diagnostic types.</param>
        /// <returns>A collection of <see cref="DiagnosticAlert"/></returns>
        IEnumerable<DiagnosticAlert> GetDiagnosticAlerts(IEnumerable<DiagnosticType> diagnosticTypes = null);
    }
}
