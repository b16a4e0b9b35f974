// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportQueryError (an error or warning of a report run, with the outcome on each server).
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Reporting
{
    public class ReportQueryError
    {
        public ReportQueryError(Severity severity, ReportError error, string message, IList<SubReportQueryResult> subResults)
        {
            Severity = severity;
            Error = error;
            Message = message ?? string.Empty;
            SubResults = subResults ?? new List<SubReportQueryResult>();
        }

        public Severity Severity { get; }

        public ReportError Error { get; }

        public string Message { get; }

        public IList<SubReportQueryResult> SubResults { get; }
    }
}
