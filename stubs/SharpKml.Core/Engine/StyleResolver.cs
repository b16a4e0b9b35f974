// Stand-in for SharpKml.Engine.StyleResolver (SharpKml.Core package, not served): the style a feature shows in a state.
using System.Linq;
using SharpKml.Dom;

namespace SharpKml.Engine
{
    public static class StyleResolver
    {
        public static Style CreateResolvedStyle(Feature feature, KmlFile file, StyleState state)
        {
            var resolved = new Style();
            if (feature.StyleUrl != null)
            {
                Merge(resolved, Lookup(file, feature.StyleUrl.OriginalString, state, 0));
            }

            foreach (var selector in feature.Styles)
            {
                Merge(resolved, Resolve(file, selector, state, 0));
            }

            return resolved;
        }

        private static Style Lookup(KmlFile file, string url, StyleState state, int depth)
        {
            var hash = url.IndexOf('#');
            if (file == null || hash < 0 || depth > 8)
            {
                return null;
            }

            return Resolve(file, file.FindStyle(url.Substring(hash + 1)), state, depth + 1);
        }

        private static Style Resolve(KmlFile file, StyleSelector selector, StyleState state, int depth)
        {
            switch (selector)
            {
                case Style style:
                    return style;
                case StyleMapCollection map when map.Pairs.TryGetValue(state, out var url):
                    return Lookup(file, url.OriginalString, state, depth);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the icon, line and polygon substyles are combined here, and each non-null one from
        /// a later source replaces the earlier one whole; SharpKml's resolver also carries the
        /// label, balloon and list substyles into the resolved style.
        /// </summary>
        private static void Merge(Style target, Style source)
        {
            if (source == null)
            {
                return;
            }

            target.Icon = source.Icon ?? target.Icon;
            target.Line = source.Line ?? target.Line;
            target.Polygon = source.Polygon ?? target.Polygon;
        }
    }
}
