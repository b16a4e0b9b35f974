// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryResultReceivedEventArgs (not in this tree).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class ReportQueryResultReceivedEventArgs : System.EventArgs
    {
        public System.Data.DataSet Result { get; set; }

        /// <summary>The id the proxy gave the query (the cookie BeginReportQuery returned).</summary>
        public int MessageId { get; set; }

        /// <summary>The role (server) the answer comes from.</summary>
        public System.Guid QueryResultSource { get; set; }
    }
}
