// Stand-in for SharpKml.Dom.PolygonStyle (SharpKml.Core package, not served): polygon fill colour.
using SharpKml.Base;

namespace SharpKml.Dom
{
    public sealed class PolygonStyle : Element
    {
        public Color32? Color { get; set; }
    }
}
