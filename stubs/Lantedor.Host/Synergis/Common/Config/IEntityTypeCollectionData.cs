// Stand-in for the host platform's Lantedor.Synergis.Common.Config.IEntityTypeCollectionData (a list of entity types carried by attributes and descriptors).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public interface IEntityTypeCollectionData : IEntityTypeCollection
    {
        /// <summary>The role types (role sub-types) the collection is narrowed to.</summary>
        List<Guid> RoleTypes { get; }

        /// <summary>Adds the entity type narrowed to some sub-types (none: every sub-type).</summary>
        void Add(EntityType entityType, byte[] subTypes);

        /// <summary>Adds the entity type narrowed to one role type.</summary>
        void Add(EntityType entityType, Guid roleSubType);

        void AddRoleSubType(Guid roleSubType);
    }
}
