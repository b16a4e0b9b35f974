// Stand-in for SharpKml.Dom.Link (SharpKml.Core package, not served): the address of a network link and its refresh interval.
using System;

namespace SharpKml.Dom
{
    public sealed class Link : Element
    {
        public Uri Href { get; set; }

        public double? RefreshInterval { get; set; }
    }
}
