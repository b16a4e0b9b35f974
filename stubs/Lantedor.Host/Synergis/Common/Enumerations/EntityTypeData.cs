// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.EntityTypeData: an entity type, with the custom type it stands for when there is one.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public class EntityTypeData : IEquatable<EntityTypeData>
    {
        public static readonly EntityTypeData None = new EntityTypeData(EntityType.None);

        public EntityTypeData(EntityType type)
            : this(type, Guid.Empty)
        {
        }

        public EntityTypeData(EntityType type, Guid customType)
        {
            Type = type;
            CustomType = customType;
        }

        public EntityType Type { get; }

        public Guid CustomType { get; }

        public bool Equals(EntityTypeData other) => other != null && other.Type == Type && other.CustomType == CustomType;

        public override bool Equals(object obj) => Equals(obj as EntityTypeData);

        public override int GetHashCode() => ((int)Type * 397) ^ CustomType.GetHashCode();

        /// <summary>An entity type with the custom type it stands for, none when null.</summary>
        public EntityTypeData(EntityType type, Guid? customType)
            : this(type, customType ?? Guid.Empty)
        {
        }

        /// <summary>The subtype of the entity type (0 when the type has none).</summary>
        public byte SubType { get; set; }
    }
}
