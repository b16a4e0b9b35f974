// Stand-in for the host platform's video event row as a camera event report carries it (the typed data set's row).
using System.Data;

namespace Lantedor.Sentinel.Common.DataSet.VideoEventDataSet
{
    public class VideoEventsRow : global::Lantedor.Sentinel.Common.DataSet.Video.VideoEventDataSet.VideoEventsRow
    {
        protected internal VideoEventsRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }
}
