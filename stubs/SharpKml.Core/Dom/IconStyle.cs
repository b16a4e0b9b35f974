// Stand-in for SharpKml.Dom.IconStyle (SharpKml.Core package, not served): an icon link, hot spot and scale.
namespace SharpKml.Dom
{
    public sealed class IconStyle : Element
    {
        public IconLink Icon { get; set; }

        public Hotspot Hotspot { get; set; }

        public double? Scale { get; set; }
    }
}
