// Stand-in for the host platform's report query for events: who asks, for which entities, roles, time range and count.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.ReportQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.SimpleDB
{
    public class EventQuery : IReportQuery
    {
        public Guid Instigator { get; set; }
        public Guid UserToImpersonate { get; set; }
        public string TokenString { get; set; }

        /// <summary>The entities queried, each with its type.</summary>
        public Dictionary<Guid, EntityType> QueryEntities { get; set; } = new Dictionary<Guid, EntityType>();

        /// <summary>At most this many results; 0 for no limit.</summary>
        public int MaxResultsCount { get; set; }

        /// <summary>Null for any time.</summary>
        public DateTimeRange TimeRange { get; set; }

        public List<CustomFieldFilter> CustomFields { get; } = new List<CustomFieldFilter>();

        /// <summary>The roles that answer the query.</summary>
        public List<Guid> TargetRoles { get; } = new List<Guid>();

        public void AddEntityToQuery(Guid entity, EntityType type) => QueryEntities[entity] = type;
    }
}
