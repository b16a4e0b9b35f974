// Stand-in for the host platform's report manager: runs a report query on the roles it targets.
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IReportManager
    {
        Task<IReportQueryResults> QueryAsync(IReportQuery query, TimeSpan timeout, CancellationToken cancellation);

        event EventHandler<ReportQueryCompletedEventArgs> QueryCompleted;
        event EventHandler<ReportQueryResultReceivedEventArgs> QueryResultReceived;
        IAsyncResult BeginReportQuery(IReportQuery query);
        IReportQueryResults EndReportQuery(IAsyncResult asyncResult);

        /// <summary>Starts the query; its answers come through QueryResultReceived and QueryCompleted with the returned id as MessageId.</summary>
        int BeginReportQuery(IReportQuery query, TimeSpan timeout);

        /// <summary>Stops the query of that id.</summary>
        void CancelQuery(int messageId);
    }
}
