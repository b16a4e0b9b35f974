// Stand-in for the host platform's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityGuidQueryData (one entity of an entity query: its type and the fields wanted).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityGuidQueryData
    {
        public EntityGuidQueryData(Guid entity, EntityType entityType, ValidFlags flags)
        {
            Entity = entity;
            EntityType = entityType;
            Flags = flags;
        }

        public Guid Entity { get; }

        public EntityType EntityType { get; }

        public ValidFlags Flags { get; }

        /// <summary>An entity of that type, with all its fields (as <see cref="EntityGuidQuery.AddQuery(Guid, EntityType)"/> asks).</summary>
        public EntityGuidQueryData(Guid entity, EntityType entityType)
            : this(entity, entityType, ValidFlags.All)
        {
        }
    }
}
