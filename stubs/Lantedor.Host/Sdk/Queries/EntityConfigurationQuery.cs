// Stand-in for the SDK's EntityConfigurationQuery: one row (Guid, Name, EntityType) per directory
// entity of the asked types (EntityTypes, else the filter's types), limited to EntityGuids when given.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace Lantedor.Sdk.Queries
{
    public class EntityConfigurationQuery : ReportQuery
    {
        internal EntityConfigurationQuery(Engine engine, ReportType reportType) : base(engine) => ReportType = reportType;

        public ReportType ReportType { get; }
        public Collection<EntityType> EntityTypes { get; } = new Collection<EntityType>();
        public EntityTypeFilter EntityTypeFilter { get; } = new EntityTypeFilter();
        public Collection<Guid> EntityGuids { get; } = new Collection<Guid>();
        public bool DownloadAllRelatedData { get; set; }
        public bool StrictResults { get; set; }

        protected override DataTable Run()
        {
            var types = EntityTypes.Count > 0 ? EntityTypes.ToList() : EntityTypeFilter.Types.ToList();
            var table = new DataTable("EntityConfiguration");
            table.Columns.Add("Guid", typeof(Guid));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("EntityType", typeof(EntityType));
            foreach (var entity in Engine.Directory.Entities.Where(e => types.Contains(e.EntityType) && (EntityGuids.Count == 0 || EntityGuids.Contains(e.Guid))))
                table.Rows.Add(entity.Guid, entity.Name, entity.EntityType);
            return table;
        }
    }
}
