// Stand-in for SharpKml.Dom.IconStyle.IconLink (SharpKml.Core package, not served): the image address of an icon style.
using System;

namespace SharpKml.Dom
{
    public sealed class IconLink : Element
    {
        public IconLink(Uri href)
        {
            Href = href;
        }

        public Uri Href { get; }
    }
}
