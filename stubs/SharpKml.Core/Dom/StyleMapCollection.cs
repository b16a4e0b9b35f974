// Stand-in for SharpKml.Dom.StyleMapCollection (SharpKml.Core package, not served) (the StyleMap element): style links per state.
using System;
using System.Collections.Generic;

namespace SharpKml.Dom
{
    public sealed class StyleMapCollection : StyleSelector
    {
        public IDictionary<StyleState, Uri> Pairs { get; } = new Dictionary<StyleState, Uri>();
    }
}
