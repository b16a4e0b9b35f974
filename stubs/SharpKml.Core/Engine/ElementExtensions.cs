// Stand-in for SharpKml.Engine.ElementExtensions (SharpKml.Core package, not served): an element and all below it.
using System.Collections.Generic;
using SharpKml.Dom;

namespace SharpKml.Engine
{
    public static class ElementExtensions
    {
        public static IEnumerable<Element> Flatten(this Element element)
        {
            yield return element;
            foreach (var child in element.Children)
            {
                foreach (var descendant in child.Flatten())
                {
                    yield return descendant;
                }
            }
        }
    }
}
