// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryCompletedEventArgs (not in this tree).
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class ReportQueryCompletedEventArgs : System.EventArgs
    {
        public ReportQueryCompletedEventArgs()
        {
        }

        public ReportQueryCompletedEventArgs(bool successful, ReportError error, Severity errorSeverity, IList<SubReportQueryResult> subResults)
        {
            Successful = successful;
            Error = error;
            ErrorSeverity = errorSeverity;
            SubResults = subResults ?? new List<SubReportQueryResult>();
        }

        public bool Successful { get; } = true;

        public ReportError Error { get; }

        public Severity ErrorSeverity { get; }

        /// <summary>The outcome on each server the query ran on.</summary>
        public IList<SubReportQueryResult> SubResults { get; } = new List<SubReportQueryResult>();

        /// <summary>The id the proxy gave the query (the cookie BeginReportQuery returned).</summary>
        public int MessageId { get; set; }
    }
}
