using System;
using System.Collections.Generic;

using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Represents the unknown entities in the filter.
/// </summary>
public sealed class UnknownsItem : EntityItem
{
    /// <summary>
    /// Gets the list of unknown entities.
    /// </summary>
    public IList<Guid> Guids { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownsItem"/> class.
    /// </summary>
    /// <param name="unknownEntities">The list of unknown entities.</param>
    public UnknownsItem(IList<Guid> unknownEntities)
    {
        // The list is kept by reference, not copied; the displayed count is fixed at construction,
        // e.g. 3 guids give a name formatted with 3.
        this.Guids = unknownEntities;
        this.Name = String.Format(TLanguage.GetString(18283), unknownEntities.Count);
        this.Icon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.DeletedEntity);
    }
}
