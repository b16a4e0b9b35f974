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

        public ReportError Error { get; set; }

        public Severity ErrorSeverity { get; set; }

        /// <summary>A result of the query on the server or role <paramref name="sourceId"/>, not yet received.</summary>
        public SubReportQueryResult(System.Guid sourceId)
        {
            SourceId = sourceId;
        }

        /// <summary>The server or role the result comes from.</summary>
        public System.Guid SourceId { get; }

        public bool Successful { get; set; }

        public bool HasReceivedResult { get; set; }

        public string ErrorDetail { get; set; }
    }
}
