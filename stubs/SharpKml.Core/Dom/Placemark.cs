// Stand-in for SharpKml.Dom.Placemark (SharpKml.Core package, not served): a feature with one geometry.
using System.Collections.Generic;
using System.Linq;

namespace SharpKml.Dom
{
    public sealed class Placemark : Feature
    {
        private Geometry m_geometry;

        public Geometry Geometry
        {
            get => m_geometry;
            set => m_geometry = Adopt(value);
        }

        public override IEnumerable<Element> Children => m_geometry == null ? base.Children : base.Children.Concat(new Element[] { m_geometry });
    }
}
