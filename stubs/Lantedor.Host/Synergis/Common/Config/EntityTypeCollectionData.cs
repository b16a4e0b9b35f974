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

        public IList<byte> GetSubTypes(EntityType entityType) => _subTypes.TryGetValue(entityType, out var list) ? list : new SubTypeList();

        public void Add(EntityType entityType)
        {
            if (!_types.Contains(entityType))
            {
                _types.Add(entityType);
                CollectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Add(EntityType entityType, params byte[] subTypes)
        {
            Add(entityType);
            if (subTypes != null && subTypes.Length > 0)
            {
                if (!_subTypes.TryGetValue(entityType, out var list))
                {
                    _subTypes[entityType] = list = new SubTypeList();
                }
                list.AddRange(subTypes.Where(s => !list.Contains(s)));
                CollectionChanged?.Invoke(this, EventArgs.Empty);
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
            CollectionChanged?.Invoke(this, EventArgs.Empty);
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
            _subTypeGuids.Clear();
            _customTypes.Clear();
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator<EntityType> GetEnumerator() => _types.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private readonly Dictionary<EntityType, List<Guid>> _subTypeGuids = new Dictionary<EntityType, List<Guid>>();
        private readonly List<Guid> _customTypes = new List<Guid>();

        public event EventHandler CollectionChanged;

        /// <summary>The role types kept (the role subtypes).</summary>
        public IList<Guid> RoleTypes => _roleSubTypes;

        /// <summary>The custom entity types kept (Guid subtypes of the types other than roles).</summary>
        public List<Guid> CustomTypes => _customTypes;

        /// <summary>Adds the entity type narrowed to Guid subtypes (role types for a role, custom types otherwise).</summary>
        public void Add(EntityType entityType, IEnumerable<Guid> subTypeGuids)
        {
            Add(entityType);
            if (!_subTypeGuids.TryGetValue(entityType, out var list))
            {
                _subTypeGuids[entityType] = list = new List<Guid>();
            }
            foreach (var guid in subTypeGuids ?? Enumerable.Empty<Guid>())
            {
                if (!list.Contains(guid))
                {
                    list.Add(guid);
                }
                if (entityType == EntityType.Role)
                {
                    AddRoleSubType(guid);
                }
                else if (!_customTypes.Contains(guid))
                {
                    _customTypes.Add(guid);
                }
            }
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The Guid subtypes kept for an entity type (the role types for a role).</summary>
        public List<Guid> GetSubTypeGuids(EntityType entityType)
        {
            var result = _subTypeGuids.TryGetValue(entityType, out var list) ? new List<Guid>(list) : new List<Guid>();
            if (entityType == EntityType.Role)
            {
                result.AddRange(_roleSubTypes.Where(r => !result.Contains(r)));
            }
            return result;
        }

        /// <summary>True when the type is kept with none of its subtypes narrowed.</summary>
        public bool ContainsAll(EntityType entityType)
        {
            return Contains(entityType) && GetSubTypes(entityType).Count == 0 && GetSubTypeGuids(entityType).Count == 0;
        }

        public bool Remove(EntityType entityType)
        {
            bool removed = _types.Remove(entityType);
            _subTypes.Remove(entityType);
            _subTypeGuids.Remove(entityType);
            if (removed)
            {
                CollectionChanged?.Invoke(this, EventArgs.Empty);
            }
            return removed;
        }

        public void RemoveRange(IEnumerable<EntityType> types)
        {
            foreach (var type in types.ToList())
            {
                Remove(type);
            }
        }

        public void ClearRoleTypes()
        {
            _roleSubTypes.Clear();
            _subTypeGuids.Remove(EntityType.Role);
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ClearCustomTypes()
        {
            foreach (var list in _subTypeGuids.Where(p => p.Key != EntityType.Role).Select(p => p.Value))
            {
                list.Clear();
            }
            _customTypes.Clear();
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ClearSubTypeGuids()
        {
            _subTypeGuids.Clear();
            _roleSubTypes.Clear();
            _customTypes.Clear();
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool Contains(EntityType entityType, Guid subTypeGuid)
        {
            var subTypeGuids = GetSubTypeGuids(entityType);
            return Contains(entityType) && (subTypeGuids.Count == 0 || subTypeGuids.Contains(subTypeGuid));
        }

        public bool Contains(EntityTypeData entityTypeData)
            => entityTypeData.CustomType == Guid.Empty ? Contains(entityTypeData.Type) : Contains(entityTypeData.Type, entityTypeData.CustomType);

        /// <summary>The subtypes kept for an entity type; setting one keeps the type with exactly those subtypes (none: all).</summary>
        public SubTypeList this[EntityType entityType]
        {
            get => (SubTypeList)GetSubTypes(entityType);
            set
            {
                _subTypes.Remove(entityType);
                Add(entityType, value?.ToArray());
            }
        }

        public bool IsReadOnly => false;

        public void CopyTo(EntityType[] array, int arrayIndex) => _types.CopyTo(array, arrayIndex);

        /// <summary>The entity type at that position, in the order added.</summary>
        public EntityType this[int index] => _types[index];

        /// <summary>True when the other set is not empty and each of its types is kept here.</summary>
        public bool Contains(IEntityTypeCollection other) => other != null && other.Count > 0 && other.All(Contains);

        /// <summary>Whether the type is kept with that subtype (or with any subtype).</summary>
        public bool Contains(EntityType entityType, byte subType)
        {
            var subTypes = GetSubTypes(entityType);
            return Contains(entityType) && (subTypes.Count == 0 || subTypes.Contains(subType));
        }

        /// <summary>Adds the entity type and, for a custom entity type, its custom type.</summary>
        public void Add(EntityTypeData entityType)
        {
            Add(entityType.Type);
            if (entityType.CustomType != Guid.Empty && !_customTypes.Contains(entityType.CustomType))
            {
                _customTypes.Add(entityType.CustomType);
            }
        }

        /// <summary>The position of the entity type in the order added, or -1.</summary>
        public int IndexOf(EntityType entityType) => _types.IndexOf(entityType);

        /// <summary>Puts the entity type at that position (a type already kept stays where it is).</summary>
        public void Insert(int index, EntityType entityType)
        {
            if (!_types.Contains(entityType))
            {
                _types.Insert(index, entityType);
                CollectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Removes the entity type at that position, with its subtypes.</summary>
        public void RemoveAt(int index) => Remove(_types[index]);
    }
}
