// Stand-in for the host platform's maps task page (Lantedor.Platform.Interfaces.Maps.IMapPage).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapPage
    {
        /// <summary>Whether the page shows its map's mini map.</summary>
        bool IsMiniMapEnabled { get; set; }

        /// <summary>Whether the page's map spans all monitors.</summary>
        bool IsMultiMonitor { get; set; }

        /// <summary>How far, in pixels, the centre of the page's map is moved from the centre of the view.</summary>
        System.Windows.Point CenterOffset { get; }
    }
}
