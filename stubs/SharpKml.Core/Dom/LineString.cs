// Stand-in for SharpKml.Dom.LineString (SharpKml.Core package, not served): a KML LineString geometry.
namespace SharpKml.Dom
{
    public sealed class LineString : Geometry
    {
        public CoordinateCollection Coordinates { get; set; }
    }
}
