// Stand-in for the host's set of entity types (with their subtypes and role subtypes).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public interface IEntityTypeCollection : ICollection<EntityType>
    {
        int Count { get; }

        bool Contains(EntityType entityType);

        /// <summary>The subtypes kept for an entity type (empty when any subtype goes).</summary>
        IList<byte> GetSubTypes(EntityType entityType);

        /// <summary>The role subtypes (role type Guids) kept.</summary>
        IList<Guid> RoleSubTypes { get; }

        void Add(EntityType entityType);

        /// <summary>Adds the entity type (once) and the subtypes to its subtypes.</summary>
        void Add(EntityType entityType, params byte[] subTypes);

        /// <summary>Adds the entity type narrowed to one role type.</summary>
        void Add(EntityType entityType, Guid roleSubType);

        void AddRoleSubType(Guid roleSubType);

        void Clear();

        bool Remove(EntityType entityType);

        /// <summary>The subtypes kept for an entity type (empty when any subtype goes).</summary>
        SubTypeList this[EntityType entityType] { get; }

        /// <summary>The entity type at that place, in the order added.</summary>
        EntityType this[int index] { get; }
    }
}
