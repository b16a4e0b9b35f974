// Stand-in for the host's set of entity types: each type once, in the order added, with its subtypes and the role
// subtypes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public class EntityTypeCollectionData : IEntityTypeCollectionData
    {
        private readonly List<EntityType> _types = new List<EntityType>();
        private readonly Dictionary<EntityType, List<byte>> _subTypes = new Dictionary<EntityType, List<byte>>();
        private readonly List<Guid> _roleSubTypes = new List<Guid>();

        public EntityTypeCollectionData()
        {
        }

        public EntityTypeCollectionData(params EntityType[] types)
            : this((IEnumerable<EntityType>)types)
        {
        }

        public EntityTypeCollectionData(IEnumerable<EntityType> types)
        {
            AddRange(types);
        }

        public EntityTypeCollectionData(IDictionary<EntityType, List<byte>> typesWithSubTypes)
        {
            foreach (var pair in typesWithSubTypes)
            {
                Add(pair.Key, pair.Value?.ToArray() ?? new byte[0]);
            }
        }

        /// <summary>A copy of another set, subtypes included.</summary>
        public EntityTypeCollectionData(IEntityTypeCollection other)
        {
            foreach (var type in other)
            {
                Add(type, other.GetSubTypes(type).ToArray());
            }
            AddRoleSubType(other.RoleSubTypes);
        }

        public int Count => _types.Count;

        public IList<Guid> RoleSubTypes => _roleSubTypes;

        public bool Contains(EntityType entityType) => _types.Contains(entityType);

        public IList<byte> GetSubTypes(EntityType entityType) => _subTypes.TryGetValue(entityType, out var list) ? list : new List<byte>();

        public void Add(EntityType entityType)
        {
            if (!_types.Contains(entityType))
            {
                _types.Add(entityType);
            }
        }

        public void Add(EntityType entityType, params byte[] subTypes)
        {
            Add(entityType);
            if (subTypes != null && subTypes.Length > 0)
            {
                if (!_subTypes.TryGetValue(entityType, out var list))
                {
                    _subTypes[entityType] = list = new List<byte>();
                }
                list.AddRange(subTypes.Where(s => !list.Contains(s)));
            }
        }

        public void AddRange(IEnumerable<EntityType> types)
        {
            foreach (var type in types)
            {
                Add(type);
            }
            if (types is IEntityTypeCollection data)
            {
                foreach (var type in data)
                {
                    Add(type, data.GetSubTypes(type).ToArray());
                }
                AddRoleSubType(data.RoleSubTypes);
            }
        }

        public void AddRoleSubType(IEnumerable<Guid> roleSubTypes)
        {
            _roleSubTypes.AddRange(roleSubTypes.Where(r => !_roleSubTypes.Contains(r)).ToList());
        }

        public void Add(EntityType entityType, Guid roleSubType)
        {
            Add(entityType);
            AddRoleSubType(roleSubType);
        }

        public void AddRoleSubType(Guid roleSubType)
        {
            AddRoleSubType(new[] { roleSubType });
        }

        public void Clear()
        {
            _types.Clear();
            _subTypes.Clear();
            _roleSubTypes.Clear();
        }

        public IEnumerator<EntityType> GetEnumerator() => _types.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
