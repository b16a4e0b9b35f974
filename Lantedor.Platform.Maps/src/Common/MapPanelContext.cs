namespace Lantedor.Platform.Maps.Common;

using System;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;

/// <summary>
/// Context of a map.
/// Since the view could change while the map is still loading, specific button handlers can use the context information to verify
/// if they are still valid or not. If not valid, they can exit without completing the action.
/// </summary>
public sealed class MapPanelContext : IMapPanelContext
{
    /// <summary>
    /// Gets the view area.
    /// </summary>
    /// <value>
    /// The view area.
    /// </value>
    public LatLngRectangle ViewArea { get; }

    /// <summary>
    /// Gets the map identifier.
    /// </summary>
    /// <value>The map identifier.</value>
    public Guid MapId { get; }

    /// <summary>
    /// Gets the type of the map.
    /// </summary>
    public Guid MapType { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapPanelContext" /> class.
    /// </summary>
    /// <param name="mapId">The map identifier.</param>
    /// <param name="mapType">The type of the map.</param>
    /// <param name="viewArea">
    /// Tthe area being currently displayed by the map (view area).
    /// Could be null while the map is still undergoing, meaning that the area is not known yet.
    /// </param>
    internal MapPanelContext(Guid mapId, Guid mapType, LatLngRectangle viewArea)
    {
        // These values never change after construction. Comparing MapId with the current map tells
        // whether this context is stale.
        this.MapId = mapId;
        this.MapType = mapType;
        // May be null while the map is still loading, so consumers must check before reading it.
        this.ViewArea = viewArea;
    }
}
