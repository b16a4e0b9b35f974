// Stand-in for SharpKml.Dom.LineStyle (SharpKml.Core package, not served): line colour and width.
using SharpKml.Base;

namespace SharpKml.Dom
{
    public sealed class LineStyle : Element
    {
        public Color32? Color { get; set; }

        public double? Width { get; set; }
    }
}
