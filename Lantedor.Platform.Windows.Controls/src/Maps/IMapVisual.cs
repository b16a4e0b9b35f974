using Lantedor.Geometry;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// Something drawn on the map as a mark at one place (a plate read of a report, for instance).
    /// </summary>
    public interface IMapVisual
    {
        /// <summary>Where on earth the mark is drawn.</summary>
        Coordinate Location { get; }
    }
}
