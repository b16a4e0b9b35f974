// Stand-in for the host platform's base of report queries: the entities queried, the time range, order and count.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Windows.Data.DataRanges;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries;

namespace Lantedor.Sentinel.Common.DataSet.ReportQuery
{
    public abstract class ReportQueryBase : IReportQuery
    {
        public Dictionary<Guid, ReportQueryData> QueryEntities { get; } = new Dictionary<Guid, ReportQueryData>();

        public int MaxResultsCount { get; set; }

        public DataRange<DateTime> TimeRange { get; set; }

        public SortingOption SortOrder { get; set; }

        /// <summary>An entity of the query and its type.</summary>
        public class ReportQueryData
        {
            public ReportQueryData(Guid entity, EntityType type)
            {
                Entity = entity;
                Type = type;
            }

            public Guid Entity { get; }

            public EntityType Type { get; }
        }

        /// <summary>The mode the query runs in.</summary>
        public Lantedor.Synergis.Common.Enumerations.ReportQueryMode QueryMode { get; set; }
    }
}
