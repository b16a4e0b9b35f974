// Stand-in for the host platform's saved view of a map: its center, scale and area (Lantedor.Platform.Interfaces.Maps.MapViewXml).
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class MapViewXml
    {
        public MapViewXml(Coordinate center, double scaleFactor, LatLngRectangle viewArea)
        {
            Center = center;
            ScaleFactor = scaleFactor;
            ViewArea = viewArea;
        }

        public Coordinate Center { get; }

        public double ScaleFactor { get; }

        public LatLngRectangle ViewArea { get; set; }

        /// <summary>The name the user gave the saved view.</summary>
        public string Name { get; set; }
    }
}
