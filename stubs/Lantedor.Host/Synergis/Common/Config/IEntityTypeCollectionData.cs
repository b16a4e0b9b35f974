// Stand-in for the host's read view of a set of entity types (with their subtypes).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public interface IEntityTypeCollectionData : IEnumerable<EntityType>
    {
        int Count { get; }

        bool Contains(EntityType entityType);

        /// <summary>The subtypes kept for an entity type (empty when any subtype goes).</summary>
        IList<byte> GetSubTypes(EntityType entityType);

        /// <summary>The role subtypes (role type Guids) kept.</summary>
        IList<Guid> RoleSubTypes { get; }
    }
}
