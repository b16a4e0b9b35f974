namespace Lantedor.Platform.Maps.Common;

using System;
using Lantedor.Synergis.Common.Enumerations;

/// <summary>
/// Custom attribute for a map object defining the object type, serialization class, subtype and support for tables.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public sealed class MapObjectAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MapObjectAttribute"/> class.
    /// </summary>
    /// <param name="type">The guid of the type.</param>
    /// <param name="entityType">Type of the entity.</param>
    /// <param name="subType">The subtype to deserialize (0 = None).</param>
    /// <param name="serializer">The serialization class.</param>
    public MapObjectAttribute(string type, EntityType entityType, byte subType, Type serializer)
    {
        // SubType is 0, meaning none, when the shorter constructors are used.
        this.SubType = subType;
        // A malformed string throws FormatException and null throws ArgumentNullException.
        // Attribute constructors run when the attribute is read by reflection, so the error
        // appears then, not at compile time.
        this.Type = new Guid(type);
        // With the two-argument constructor this is the enum's zero value, since a literal 0
        // converts to any enum.
        this.EntityType = entityType;
        // The serializer type is not validated, and null is accepted.
        this.Serializer = serializer;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapObjectAttribute"/> class.
    /// </summary>
    /// <param name="type">The guid of the type.</param>
    /// <param name="entityType">Type of the entity.</param>
    /// <param name="serializer">The serialization class.</param>
    public MapObjectAttribute(string type, EntityType entityType, Type serializer)
        : this(type, entityType, 0, serializer)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapObjectAttribute"/> class (no entity type specified).
    /// </summary>
    /// <param name="type">The guid of the type.</param>
    /// <param name="serializer">The serialization class.</param>
    public MapObjectAttribute(string type, Type serializer)
        : this(type, 0, serializer)
    {
    }

    /// <summary>
    /// Gets the type of the entity.
    /// </summary>
    public EntityType EntityType { get; private set; }

    /// <summary>
    /// Gets the serialization class of the object.
    /// </summary>
    /// <value>The serialization class.</value>
    public Type Serializer { get; private set; }

    /// <summary>
    /// Gets the sub-type (i.e. areaStyle).
    /// </summary>
    public Byte SubType { get; private set; }

    /// <summary>
    /// Gets the type of the object.
    /// </summary>
    public Guid Type { get; private set; }
}
