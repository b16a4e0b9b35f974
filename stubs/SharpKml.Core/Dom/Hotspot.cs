// Stand-in for SharpKml.Dom.Hotspot (SharpKml.Core package, not served): the anchor point of an icon.
namespace SharpKml.Dom
{
    public sealed class Hotspot : Element
    {
        public double? X { get; set; }

        public double? Y { get; set; }

        public Unit? XUnits { get; set; }

        public Unit? YUnits { get; set; }
    }
}
