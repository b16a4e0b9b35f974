// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportCompletedEventArg (a report run ended).
using System;

namespace Lantedor.Synergis.Reporting
{
    public class ReportCompletedEventArg : EventArgs
    {
        public ReportCompletedEventArg(bool success, bool cancelled)
        {
            Success = success;
            Cancelled = cancelled;
        }

        public bool Success { get; }

        public bool Cancelled { get; }

        /// <summary>The run ended with the proxy's answer: a success when the query succeeded.</summary>
        public ReportCompletedEventArg(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryCompletedEventArgs e)
            : this(e != null && e.Successful, false)
        {
        }
    }
}
