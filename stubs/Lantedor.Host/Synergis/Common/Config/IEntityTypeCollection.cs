// Stand-in for the host's writable set of entity types.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public interface IEntityTypeCollection : IEntityTypeCollectionData
    {
        void Add(EntityType entityType);

        /// <summary>Adds the entity type (once) and the subtypes to its subtypes.</summary>
        void Add(EntityType entityType, byte[] subTypes);

        /// <summary>Adds the entity type narrowed to one role type.</summary>
        void Add(EntityType entityType, Guid roleSubType);

        void AddRoleSubType(Guid roleSubType);

        void Clear();
    }
}
