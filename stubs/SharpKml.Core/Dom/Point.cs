// Stand-in for SharpKml.Dom.Point (SharpKml.Core package, not served): a KML point geometry.
using SharpKml.Base;

namespace SharpKml.Dom
{
    public sealed class Point : Geometry
    {
        public Vector Coordinate { get; set; }
    }
}
