// Stand-in for the host's set of entity types as attributes and descriptors carry it.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public interface IEntityTypeCollectionData : IEntityTypeCollection
    {
        event EventHandler CollectionChanged;

        IList<Guid> RoleTypes { get; }

        List<Guid> CustomTypes { get; }

        void Add(EntityType entityType, IEnumerable<Guid> subTypeGuids);

        void AddRange(IEnumerable<EntityType> types);

        void AddRoleSubType(IEnumerable<Guid> roleSubTypes);

        List<Guid> GetSubTypeGuids(EntityType entityType);

        bool ContainsAll(EntityType entityType);

        void RemoveRange(IEnumerable<EntityType> types);

        void ClearRoleTypes();

        void ClearCustomTypes();

        void ClearSubTypeGuids();

        /// <summary>Whether the type is kept with that Guid subtype (or with all its subtypes).</summary>
        bool Contains(EntityType entityType, Guid subTypeGuid);

        bool Contains(EntityTypeData entityTypeData);

        /// <summary>Whether the type is kept with that subtype (or with all its subtypes).</summary>
        bool Contains(EntityType entityType, byte subType);
    }
}
