// Stand-in for the host platform's mini map states (Lantedor.Platform.Interfaces.Maps.MiniMapState), as the visibility IMiniMap reports.
using System.Windows;

namespace Lantedor.Platform.Interfaces.Maps
{
    public static class MiniMapState
    {
        public const Visibility Visible = Visibility.Visible;
    }
}
