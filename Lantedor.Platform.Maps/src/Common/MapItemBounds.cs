namespace Lantedor.Platform.Maps.Common;

using Lantedor.Geometry;
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Map Item Bounds.
/// </summary>
public class MapItemBounds
{
    /// <summary>
    /// Gets or sets the Bounds.
    /// </summary>
    public List<Point> Bounds { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this map item is geolocalized.
    /// </summary>
    public bool IsGeolocalized { get; set; }

    /// <summary>
    /// Gets or sets the geographic bounds of this map item.
    /// </summary>
    public List<Coordinate> GeoBounds { get; set; }
}
