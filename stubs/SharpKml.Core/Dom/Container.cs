// Stand-in for SharpKml.Dom.Container (SharpKml.Core package, not served): a feature holding other features.
using System.Collections.Generic;
using System.Linq;

namespace SharpKml.Dom
{
    public abstract class Container : Feature
    {
        private readonly List<Feature> m_features = new List<Feature>();

        public IEnumerable<Feature> Features => m_features;

        public void AddFeature(Feature feature)
        {
            m_features.Add(Adopt(feature));
        }

        public override IEnumerable<Element> Children => base.Children.Concat(m_features);
    }
}
