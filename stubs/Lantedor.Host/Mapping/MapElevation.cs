// Stand-in for the host platform's map library (Lantedor.Mapping.MapElevation): the centre and zoom level a map view starts from.
using Lantedor.Geometry;

namespace Lantedor.Mapping
{
    public class MapElevation
    {
        public Coordinate Center { get; set; }

        public double ZoomLevel { get; set; }
    }
}
