// Stand-in for the host platform's typed data set of the Archiver's video events: table VideoEvents, one row an event
// (camera, time, type, time zone, notes, media type, value). A typed getter throws on a null value: check IsXNull first.
using System;
using System.Data;

namespace Lantedor.Sentinel.Common.DataSet.Video
{
    public class VideoEventDataSet : global::System.Data.DataSet
    {
        public class VideoEventsDataTable : DataTable
        {
            public VideoEventsDataTable()
                : base("VideoEvents")
            {
                Columns.Add("CameraGuid", typeof(Guid));
                Columns.Add("EventTime", typeof(DateTime));
                Columns.Add("EventType", typeof(uint));
                Columns.Add("TimeZone", typeof(string));
                Columns.Add("Notes", typeof(string));
                Columns.Add("MediaTypeGuid", typeof(Guid));
                Columns.Add("Value", typeof(int));
            }

            public VideoEventsRow NewVideoEventsRow() => (VideoEventsRow)NewRow();

            protected override Type GetRowType() => typeof(VideoEventsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new VideoEventsRow(builder);
        }

        public class VideoEventsRow : DataRow
        {
            protected internal VideoEventsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public Guid CameraGuid { get => (Guid)this["CameraGuid"]; set => this["CameraGuid"] = value; }
            public DateTime EventTime { get => (DateTime)this["EventTime"]; set => this["EventTime"] = value; }
            public uint EventType { get => (uint)this["EventType"]; set => this["EventType"] = value; }
            public string TimeZone { get => (string)this["TimeZone"]; set => this["TimeZone"] = value; }
            public string Notes { get => (string)this["Notes"]; set => this["Notes"] = value; }
            public Guid MediaTypeGuid { get => (Guid)this["MediaTypeGuid"]; set => this["MediaTypeGuid"] = value; }
            public int Value { get => (int)this["Value"]; set => this["Value"] = value; }

            public bool IsCameraGuidNull() => IsNull("CameraGuid");
            public bool IsEventTimeNull() => IsNull("EventTime");
            public bool IsEventTypeNull() => IsNull("EventType");
            public bool IsTimeZoneNull() => IsNull("TimeZone");
            public bool IsNotesNull() => IsNull("Notes");
            public bool IsMediaTypeGuidNull() => IsNull("MediaTypeGuid");
            public bool IsValueNull() => IsNull("Value");
        }
    }
}
