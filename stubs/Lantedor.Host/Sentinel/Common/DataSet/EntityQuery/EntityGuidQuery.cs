// Stand-in for the host platform's entity query by Guid: collects (entity, type, fields) requests.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityGuidQuery : Lantedor.Sentinel.Common.Interfaces.ReportQuery.IEntityQuery
    {
        public EntityGuidQuery(EntityQueryType type) { QueryType = type; }

        /// <summary>A query to view entities.</summary>
        public EntityGuidQuery() : this(EntityQueryType.View) { }
        public EntityQueryType QueryType { get; }
        public List<Tuple<Guid, EntityType, ValidFlags>> QueryData { get; } = new List<Tuple<Guid, EntityType, ValidFlags>>();
        public void AddQuery(Guid entity, EntityType type, ValidFlags flags) => QueryData.Add(Tuple.Create(entity, type, flags));
        /// <summary>A query for viewing.</summary>

        /// <summary>Asks for that entity (as AddQuery does).</summary>
        public void Add(Guid entity, EntityType type, ValidFlags flags) => AddQuery(entity, type, flags);

        /// <summary>Queries the whole entity (every field).</summary>
        public void AddQuery(Guid entity, EntityType type) => AddQuery(entity, type, ValidFlags.All);
    
        /// <summary>The custom information asked for each custom entity.</summary>
        public List<Tuple<Guid, EntityType, CustomInformationValues>> CustomInformationQueryData { get; } = new List<Tuple<Guid, EntityType, CustomInformationValues>>();

        /// <summary>Asks for that custom information of that entity.</summary>
        public void AddQuery(Guid entity, EntityType type, CustomInformationValues values) => CustomInformationQueryData.Add(Tuple.Create(entity, type, values));

        /// <summary>Asks for the entity that query data names, with its fields.</summary>
        public void AddQuery(EntityGuidQueryData data) => AddQuery(data.Entity, data.EntityType, data.Flags);
    }
}
