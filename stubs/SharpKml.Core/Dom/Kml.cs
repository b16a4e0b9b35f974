// Stand-in for SharpKml.Dom.Kml (SharpKml.Core package, not served): the root kml element, holding one feature.
using System.Collections.Generic;

namespace SharpKml.Dom
{
    public sealed class Kml : Element
    {
        private Feature m_feature;

        public Feature Feature
        {
            get => m_feature;
            set => m_feature = Adopt(value);
        }

        public override IEnumerable<Element> Children
        {
            get
            {
                if (m_feature != null)
                {
                    yield return m_feature;
                }
            }
        }
    }
}
