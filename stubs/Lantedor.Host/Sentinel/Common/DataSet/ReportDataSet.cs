// Stand-in for the host platform's typed data set of a report query: table SynergisEvents, one row an event (type, time).
using System;
using System.Data;

namespace Lantedor.Sentinel.Common.DataSet
{
    public class ReportDataSet : global::System.Data.DataSet
    {
        public ReportDataSet()
        {
            Tables.Add(new SynergisEventsDataTable());
        }

        public SynergisEventsDataTable SynergisEvents => (SynergisEventsDataTable)Tables["SynergisEvents"];

        public class SynergisEventsDataTable : DataTable
        {
            public SynergisEventsDataTable()
                : base("SynergisEvents")
            {
                Columns.Add("EventType", typeof(int));
                Columns.Add("EventTimestamp", typeof(DateTime));
            }

            protected override Type GetRowType() => typeof(SynergisEventsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SynergisEventsRow(builder);
        }

        public class SynergisEventsRow : DataRow
        {
            protected internal SynergisEventsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int EventType { get => (int)this["EventType"]; set => this["EventType"] = value; }
            public DateTime EventTimestamp { get => (DateTime)this["EventTimestamp"]; set => this["EventTimestamp"] = value; }
        }
    }
}
