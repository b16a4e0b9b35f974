// Stand-in for SharpKml.Dom.NetworkLink (SharpKml.Core package, not served): a feature that loads KML from a link.
using System.Collections.Generic;
using System.Linq;

namespace SharpKml.Dom
{
    public sealed class NetworkLink : Feature
    {
        private Link m_link;

        public Link Link
        {
            get => m_link;
            set => m_link = Adopt(value);
        }

        public override IEnumerable<Element> Children => m_link == null ? base.Children : base.Children.Concat(new Element[] { m_link });
    }
}
