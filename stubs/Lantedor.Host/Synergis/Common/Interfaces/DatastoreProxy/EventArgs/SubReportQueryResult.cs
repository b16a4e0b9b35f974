// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.SubReportQueryResult (the outcome of a report query on one server or role).
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class SubReportQueryResult
    {
        public SubReportQueryResult(ReportError error, Severity errorSeverity)
        {
            Error = error;
            ErrorSeverity = errorSeverity;
        }

        public ReportError Error { get; }

        public Severity ErrorSeverity { get; }
    }
}
