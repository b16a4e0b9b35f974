// Stand-in for SharpKml.Dom.MultipleGeometry (SharpKml.Core package, not served): a geometry made of several geometries.
using System.Collections.Generic;

namespace SharpKml.Dom
{
    public sealed class MultipleGeometry : Geometry
    {
        private readonly List<Geometry> m_geometry = new List<Geometry>();

        public IEnumerable<Geometry> Geometry => m_geometry;

        public void AddGeometry(Geometry geometry)
        {
            m_geometry.Add(Adopt(geometry));
        }

        public override IEnumerable<Element> Children => m_geometry;
    }
}
