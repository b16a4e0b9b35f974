// Stand-in for SharpKml.Dom.Geometry (SharpKml.Core package, not served): the base of the KML geometries.
namespace SharpKml.Dom
{
    public abstract class Geometry : Element
    {
    }
}
