// Stand-in for the host platform's saved map layer configuration (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem): the units of an icon hot spot (the code names both the singular and the plural spelling).
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public enum HotSpotUnits
    {
        Pixels,
        Fraction,
        InsetPixels,
        Pixel = Pixels,
        InsetPixel = InsetPixels
    }
}
