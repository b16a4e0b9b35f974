// Stand-in for the host platform's entity type key: the entity type and, for custom entities, the custom type's id.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public sealed class EntityTypeData : IEquatable<EntityTypeData>
    {
        public EntityTypeData(EntityType type, Guid? subType = null)
        {
            Type = type;
            SubType = subType ?? Guid.Empty;
        }

        public EntityType Type { get; }

        public Guid SubType { get; }

        public bool Equals(EntityTypeData other) => other != null && Type == other.Type && SubType == other.SubType;

        public override bool Equals(object obj) => Equals(obj as EntityTypeData);

        public override int GetHashCode() => ((int)Type * 397) ^ SubType.GetHashCode();
    }
}
