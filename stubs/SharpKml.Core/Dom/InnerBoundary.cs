// Stand-in for SharpKml.Dom.InnerBoundary (SharpKml.Core package, not served): a polygon boundary holding one linear ring.
using System.Collections.Generic;

namespace SharpKml.Dom
{
    public sealed class InnerBoundary : Element
    {
        private LinearRing m_linearRing;

        public LinearRing LinearRing
        {
            get => m_linearRing;
            set => m_linearRing = Adopt(value);
        }

        public override IEnumerable<Element> Children
        {
            get
            {
                if (m_linearRing != null)
                {
                    yield return m_linearRing;
                }
            }
        }
    }
}
