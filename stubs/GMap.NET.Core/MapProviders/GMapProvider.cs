// Stand-in for GMap.NET.MapProviders.GMapProvider: a map tile provider, known by its id.
using System;

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        public abstract Guid Id { get; }
    }
}
