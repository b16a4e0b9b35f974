namespace Lantedor.Platform.Maps.Common;

using System;
using Lantedor.Platform.Interfaces.Maps;

/// <summary>
/// Map Context.
/// </summary>
public sealed class MapContext : IMapContext
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MapContext" /> class.
    /// </summary>
    /// <param name="mapId">Map Id.</param>
    /// <param name="editMode">Edit Mode.</param>
    /// <param name="mapType">Map Type.</param>
    public MapContext(Guid mapId, bool editMode, Guid mapType)
    {
        this.MapId = mapId;
        this.EditMode = editMode;
        // All three values are get-only and fixed at construction.
        this.MapType = mapType;
    }

    /// <summary>
    /// Gets the map type.
    /// </summary>
    public Guid MapType { get; }

    /// <summary>
    /// Gets a boolean indicating map is in edit mode.
    /// </summary>
    public bool EditMode { get; }

    /// <summary>
    /// Gets the map id.
    /// </summary>
    public Guid MapId { get; }

    /// <summary>
    /// Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="string" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        var type = this.GetType();
        // Guids print in their default hyphenated form, e.g. "MapContext: {MapId}, Edit=True,
        // Type={MapType}". GetType gives the runtime name.
        return $"{type.Name}: {this.MapId}, Edit={this.EditMode}, Type={this.MapType}";
    }
}
