// Stand-in for the host platform's Lantedor.Synergis.Common.Config.EntityTypeCollectionData.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public class EntityTypeCollectionData : List<EntityType>, IEntityTypeCollectionData
    {
        private readonly Dictionary<EntityType, List<byte>> m_subTypes = new Dictionary<EntityType, List<byte>>();

        public EntityTypeCollectionData()
        {
        }

        public EntityTypeCollectionData(params EntityType[] entityTypes) : base(entityTypes ?? new EntityType[0])
        {
        }

        public EntityTypeCollectionData(IEnumerable<EntityType> entityTypes) : base(entityTypes)
        {
        }

        /// <summary>The role types (role sub-types) the collection is narrowed to.</summary>
        public List<Guid> RoleTypes { get; } = new List<Guid>();

        /// <summary>The sub-types an entity type is narrowed to (none: every sub-type).</summary>
        public IList<byte> GetSubTypes(EntityType entityType) => m_subTypes.TryGetValue(entityType, out var subTypes) ? subTypes : new List<byte>();

        /// <summary>Adds the entity type narrowed to one sub-type.</summary>
        public void Add(EntityType entityType, byte subType) => Add(entityType, new[] { subType });

        /// <summary>Adds the entity type narrowed to some sub-types (none: every sub-type).</summary>
        public void Add(EntityType entityType, byte[] subTypes)
        {
            if (!Contains(entityType))
            {
                Add(entityType);
            }
            if (!m_subTypes.TryGetValue(entityType, out var list))
            {
                m_subTypes[entityType] = list = new List<byte>();
            }
            list.AddRange(subTypes ?? new byte[0]);
        }

        /// <summary>Adds the entity type narrowed to one role type.</summary>
        public void Add(EntityType entityType, Guid roleSubType)
        {
            if (!Contains(entityType))
            {
                Add(entityType);
            }
            AddRoleSubType(roleSubType);
        }

        public void AddRoleSubType(Guid roleSubType)
        {
            if (!RoleTypes.Contains(roleSubType))
            {
                RoleTypes.Add(roleSubType);
            }
        }
    }
}
