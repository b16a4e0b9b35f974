// Stand-in for the host platform's units of a map icon's hot spot, as KML names them (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.HotSpotUnits).
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public enum HotSpotUnits
    {
        Pixels,
        Fraction,
        InsetPixels,
        Pixel = Pixels,
        InsetPixel = InsetPixels,
    }
}
