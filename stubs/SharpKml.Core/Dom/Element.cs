// Stand-in for SharpKml.Dom.Element (SharpKml.Core package, not served): the base of every KML element, with its id, parent and children.
using System.Collections.Generic;

namespace SharpKml.Dom
{
    public abstract class Element
    {
        public string Id { get; set; }

        public Element Parent { get; internal set; }

        public virtual IEnumerable<Element> Children
        {
            get { yield break; }
        }

        protected T Adopt<T>(T child) where T : Element
        {
            if (child != null)
            {
                child.Parent = this;
            }

            return child;
        }
    }
}
