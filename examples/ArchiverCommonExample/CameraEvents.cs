// The Archiver role's report queries, as this example's host answers them: a camera event query gets the events fed
// in of its cameras and event types.
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.DataSet.ReportQuery;
using Lantedor.Sentinel.Common.DataSet.VideoEventDataSet;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace ArchiverCommonExample
{
    /// <summary>
    /// Acts as its own report manager, result collection and single result, so QueryAsync can
    /// return this same object.
    /// </summary>
    public sealed class CameraEvents : IReportManager, IReportQueryResults, IReportQueryResult
    {
        /// <summary>
        /// Holds every fed event, unfiltered; the Result property filters on read.
        /// </summary>
        public readonly VideoEventsDataTable Events = new VideoEventsDataTable();

        /// <summary>The last query received.</summary>
        public CameraEventQuery Query { get; private set; }

        /// <summary>
        /// Each call appends one row. The event type is stored as its unsigned number and the media
        /// type is always video.
        /// </summary>
        public void Feed(Guid camera, DateTime time, EventType type, int value)
        {
            var row = Events.NewVideoEventsRow();
            row.CameraGuid = camera;
            row.EventTime = time;
            row.EventType = (uint)type;
            row.MediaTypeGuid = StreamingType.Video;
            row.Value = value;
            Events.Rows.Add(row);
        }

        public Task<IReportQueryResults> QueryAsync(IReportQuery query, TimeSpan timeout, CancellationToken cancellation)
        {
            // Any other query type throws InvalidCastException. The query is kept so Result can
            // filter with it, so QueryAsync must run before Result is read.
            Query = (CameraEventQuery)query;
            return Task.FromResult<IReportQueryResults>(this);
        }

        /// <summary>
        /// Always exactly one result: this object.
        /// </summary>
        public IList<IReportQueryResult> Results => new IReportQueryResult[] { this };

        public DataSet Result
        {
            get
            {
                var answer = new VideoEventsDataTable();
                // A row is kept when its camera is a key of the query's entities and its type is
                // among the query's events. For example, with events fed for cameras A and B and
                // only A queried, only A's rows are returned.
                foreach (VideoEventsRow row in Events.Rows)
                    if (Query.QueryEntities.ContainsKey(row.CameraGuid) && Query.Events.Contains((EventType)row.EventType))
                        answer.ImportRow(row);
                var set = new DataSet();
                set.Tables.Add(answer);
                return set;
            }
        }

        /// <summary>
        /// Subscriptions are accepted and dropped, because results come back directly from
        /// QueryAsync.
        /// </summary>
        public event EventHandler<ReportQueryCompletedEventArgs> QueryCompleted { add { } remove { } }
        public event EventHandler<ReportQueryResultReceivedEventArgs> QueryResultReceived { add { } remove { } }
        /// <summary>
        /// Only QueryAsync is served; the Begin, End and cancel forms throw.
        /// </summary>
        public IAsyncResult BeginReportQuery(IReportQuery query) => throw new NotSupportedException();
        public IReportQueryResults EndReportQuery(IAsyncResult asyncResult) => throw new NotSupportedException();
        public int BeginReportQuery(IReportQuery query, TimeSpan timeout) => throw new NotSupportedException();
        public void CancelQuery(int messageId) => throw new NotSupportedException();
    }
}
