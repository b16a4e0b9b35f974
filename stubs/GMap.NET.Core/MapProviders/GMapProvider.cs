// Stand-in for GMap.NET.MapProviders.GMapProvider: a map tile provider, known by its id.
using System;
using System.Collections.Generic;

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract GMapProvider[] Overlays { get; }

        public abstract PureProjection Projection { get; }

        public abstract PureImage GetTileImage(GPoint pos, int zoom);

        /// <summary>Headers added to each tile request; none by default.</summary>
        protected virtual Dictionary<string, string> GetAdditionalWebRequestHeaders()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>Time allowed to each tile request, in milliseconds.</summary>
        public static int TimeoutMs { get; set; } = 5 * 1000;

        /// <summary>How many times a failed tile request is tried again.</summary>
        public static int MaxRetryCount { get; set; } = 1;

        /// <summary>The proxy that turns tile bytes into images (set by <see cref="GMap.NET.WindowsPresentation.GMapImageProxy.Enable"/>).</summary>
        public static GMap.NET.WindowsPresentation.GMapImageProxy TileImageProxy { get; set; }
    }
}
