// Stand-in for the host platform's visual of a map object (Lantedor.Platform.Interfaces.Maps.IMapObjectView).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObjectView
    {
        /// <summary>The id of the shown object.</summary>
        System.Guid UniqueId { get; }

        /// <summary>Where the view stands on the map.</summary>
        Lantedor.Geometry.Coordinate Location { get; }

        double ActualWidth { get; }

        double ActualHeight { get; }

        System.Windows.Visibility Visibility { get; set; }

        /// <summary>Whether the view is selected on the map.</summary>
        bool IsSelected { get; set; }

        /// <summary>The map object the view shows.</summary>
        IMapObject MapObject { get; }
    }
}
