// Stand-in for SharpKml.Dom.Unit (SharpKml.Core package, not served): the units of an icon hot spot.
namespace SharpKml.Dom
{
    public enum Unit
    {
        Fraction,
        Pixel,
        InsetPixel
    }
}
