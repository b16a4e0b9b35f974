namespace Lantedor.Platform.Windows.Controls;

using System;

/// <summary>
/// Represents the context of a browser item.
/// </summary>
public class BrowserItemContext : IEquatable<BrowserItemContext>
{
    /// <summary>
    /// Equality uses only EntityGuid and SpecificPartition; ParentGuid is ignored, so the same
    /// entity under two parents in one partition counts as one context.
    /// </summary>
    public Guid EntityGuid { get; private set; }

    /// <summary>
    /// The specific partition that the entity is being displayed underneath.
    /// </summary>
    public Guid SpecificPartition { get; private set; }

    /// <summary>
    /// The parent entity guid.
    /// </summary>
    public Guid ParentGuid { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="BrowserItemContext"/> class.
    /// </summary>
    /// <param name="entityGuid">The entity guid.</param>
    public BrowserItemContext(Guid entityGuid) : this(entityGuid, Guid.Empty, default)
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BrowserItemContext"/> class.
    /// </summary>
    /// <param name="entityGuid">The entity guid.</param>
    /// <param name="specificPartition">The specific partition.</param>
    /// <param name="parentGuid">The parent entity guid.</param>
    public BrowserItemContext(Guid entityGuid, Guid specificPartition, Guid parentGuid = default)
    {
        EntityGuid = entityGuid;
        SpecificPartition = specificPartition;
        ParentGuid = parentGuid;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// The <see langword="true" /> parameter if the current object is equal to the <paramref name="other" /> parameter; otherwise, <see langword="false" />.
    /// </returns>
    public bool Equals(BrowserItemContext? other)
    {
        // GetHashCode combines the same fields that Equals compares, so hash-based collections
        // treat equal contexts as one.
        if (other == null)
        {
            return false;
        }

        return other.EntityGuid == EntityGuid && other.SpecificPartition == SpecificPartition;
    }

    /// <inheritdoc />
    public override bool Equals(object? obj) => Equals(obj as BrowserItemContext);

    /// <inheritdoc />
    public override int GetHashCode() => EntityGuid.GetHashCode() ^ SpecificPartition.GetHashCode();
}
