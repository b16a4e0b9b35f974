// Stand-in for GMap.NET.MapProviders.GMapProviders: the list of every tile provider GMap.NET holds. No provider
// is implemented in this stand-in, so the list is empty.
using System.Collections.Generic;

namespace GMap.NET.MapProviders
{
    public static class GMapProviders
    {
        public static List<GMapProvider> List { get; } = new List<GMapProvider>();
    }
}
