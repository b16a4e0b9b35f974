// Stand-in for the host platform's query of the entities of some types (with the fields to load).
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityPageQuery : EntityQuery, Lantedor.Synergis.Common.Interfaces.Query.IQuery, Lantedor.Sentinel.Common.Interfaces.ReportQuery.IEntityQuery
    {
        public EntityTypeList EntityTypes { get; } = new EntityTypeList();

        public ValidFlags ValidFlag { get; set; }

        public bool IsQueryLocalEntitiesOnly { get; set; }

        public System.Guid ExternalSystem { get; set; }

        public List<System.Guid> ExcludedGuids { get; set; } = new List<System.Guid>();

        public List<System.Guid> EntityGuids { get; } = new List<System.Guid>();

        public string Name { get; set; }

        public StringSearchMode NameSearchMode { get; set; }

        public List<ExternalSystemType> EntityExternalSystemTypes { get; set; }

        public int Page { get; set; }

        public int PageSize { get; set; }

        public int MaxResultsCount { get; set; }

        public int LogicalId { get; set; }

        public List<System.Guid> CustomTypes { get; } = new List<System.Guid>();

        public StringSearchMode DescriptionSearchMode { get; set; }

        public int TopResult { get; set; }

        public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries.SortingOption NameOrder { get; set; }

        public List<System.Guid> Partition { get; set; }

        public string Description { get; set; }

        public bool ReturnIndexes { get; set; }

        public bool CountOnly { get; set; }

        public bool ExternalSystemMasterOnly { get; set; }

        public bool UseOriginalCreationTime { get; set; }

        public Lantedor.Sentinel.Windows.Data.DataRanges.DataRange<System.DateTime> CreationTime { get; set; }

        public List<System.Guid> ExcludedPartitions { get; set; }

        public bool ExpandPartitions { get; set; }

        public List<Lantedor.Sentinel.Common.Interfaces.CustomFields.ICustomFieldRange> CustomFields { get; } = new List<Lantedor.Sentinel.Common.Interfaces.CustomFields.ICustomFieldRange>();

        public bool StrictResults { get; set; }
    }
}
