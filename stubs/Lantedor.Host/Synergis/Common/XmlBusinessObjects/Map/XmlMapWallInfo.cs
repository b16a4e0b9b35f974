// Stand-in for the host platform's walls of a map drawn from a CAD file (Lantedor.Synergis.Common.XmlBusinessObjects.Map.XmlMapWallInfo):
// each wall is a polyline in the CAD drawing's coordinates, with the ratio of the drawing to the map image.
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Map
{
    public class XmlMapWallInfo
    {
        /// <summary>The walls, each a list of points.</summary>
        public List<List<Point>> Walls { get; set; } = new List<List<Point>>();

        /// <summary>The width and height ratio of the drawing to the map image.</summary>
        public Point ImageRatio { get; set; } = new Point(1, 1);
    }
}
