// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryBase (a licence-plate report query: its time zone rule, row limit and entities).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Query;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public abstract class ReportQueryBase : Lantedor.Sentinel.Common.DataSet.ReportQuery.ReportQueryBase, IQuery
    {
        private readonly Dictionary<Guid, EntityType> m_entities = new Dictionary<Guid, EntityType>();

        /// <param name="useDeviceTimeZone">Whether the time range is in each device's time zone (else in UTC).</param>
        protected ReportQueryBase(bool useDeviceTimeZone)
        {
            UseDeviceTimeZone = useDeviceTimeZone;
            MaxResultsCount = -1;
        }

        public bool UseDeviceTimeZone { get; }

        /// <summary>The entities the query is limited to, with their types.</summary>
        public IReadOnlyDictionary<Guid, EntityType> Entities => m_entities;

        /// <summary>Entities the server expands (areas, groups) and those it leaves out.</summary>
        public IList<Guid> ExpandedEntities { get; private set; } = new List<Guid>();

        public IList<Guid> ExcludedEntities { get; private set; } = new List<Guid>();

        public void AddEntityToQuery(Guid entityId, EntityType entityType)
        {
            m_entities[entityId] = entityType;
        }

        public void SetExpansion(IList<Guid> includedEntities, IList<Guid> excludedEntities)
        {
            ExpandedEntities = new List<Guid>(includedEntities ?? new List<Guid>());
            ExcludedEntities = new List<Guid>(excludedEntities ?? new List<Guid>());
        }

        /// <summary>The filters of the query (conditions on the reads' and hits' fields).</summary>
        public ReportQueryFilterManager FilterManager { get; } = new ReportQueryFilterManager();
    }
}
