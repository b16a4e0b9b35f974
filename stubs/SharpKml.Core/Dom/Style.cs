// Stand-in for SharpKml.Dom.Style (SharpKml.Core package, not served): icon, line and polygon styles.
namespace SharpKml.Dom
{
    public sealed class Style : StyleSelector
    {
        public IconStyle Icon { get; set; }

        public LineStyle Line { get; set; }

        public PolygonStyle Polygon { get; set; }
    }
}
