// Stand-in for SharpKml.Dom.Feature (SharpKml.Core package, not served): a named KML feature with its description, style link and inline styles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharpKml.Dom
{
    public abstract class Feature : Element
    {
        private readonly List<StyleSelector> m_styles = new List<StyleSelector>();

        public string Name { get; set; }

        public Description Description { get; set; }

        public Uri StyleUrl { get; set; }

        public IEnumerable<StyleSelector> Styles => m_styles;

        public void AddStyle(StyleSelector style)
        {
            m_styles.Add(Adopt(style));
        }

        public override IEnumerable<Element> Children => m_styles.Cast<Element>();
    }
}
