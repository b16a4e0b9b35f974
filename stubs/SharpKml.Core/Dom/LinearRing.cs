// Stand-in for SharpKml.Dom.LinearRing (SharpKml.Core package, not served): a KML LinearRing geometry.
namespace SharpKml.Dom
{
    public sealed class LinearRing : Geometry
    {
        public CoordinateCollection Coordinates { get; set; }
    }
}
