// Stand-in for SharpKml.Dom.Polygon (SharpKml.Core package, not served): a polygon with an outer boundary and inner boundaries (holes).
using System.Collections.Generic;
using System.Linq;

namespace SharpKml.Dom
{
    /// <summary>
    /// Unlike SharpKml's Polygon, this stub has no Extrude, Tessellate or AltitudeMode properties.
    /// </summary>
    public sealed class Polygon : Geometry
    {
        private readonly List<InnerBoundary> m_innerBoundary = new List<InnerBoundary>();
        private OuterBoundary m_outerBoundary;

        public OuterBoundary OuterBoundary
        {
            get => m_outerBoundary;
            set => m_outerBoundary = Adopt(value);
        }

        public IEnumerable<InnerBoundary> InnerBoundary => m_innerBoundary;

        public void AddInnerBoundary(InnerBoundary boundary)
        {
            m_innerBoundary.Add(Adopt(boundary));
        }

        public override IEnumerable<Element> Children => (m_outerBoundary == null ? Enumerable.Empty<Element>() : new Element[] { m_outerBoundary }).Concat(m_innerBoundary);
    }
}
