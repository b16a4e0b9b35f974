// Stand-in for the host platform's video events table as a camera event report carries it (the typed data set's table).
using System;
using System.Data;

namespace Lantedor.Sentinel.Common.DataSet.VideoEventDataSet
{
    public class VideoEventsDataTable : global::Lantedor.Sentinel.Common.DataSet.Video.VideoEventDataSet.VideoEventsDataTable
    {
        protected override Type GetRowType() => typeof(VideoEventsRow);

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new VideoEventsRow(builder);
    }
}
