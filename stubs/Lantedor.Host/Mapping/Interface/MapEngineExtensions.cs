// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): helpers over a map engine.
using System;

namespace Lantedor.Mapping.Interface
{
    public static class MapEngineExtensions
    {
        /// <summary>The current zoom level as a percentage of the highest zoom level of the engine (0 when it has none).</summary>
        public static int GetZoomLevelPercent(this IMapEngine mapEngine)
        {
            int maxZoom = mapEngine.GetMaxZoomLevel();
            return maxZoom <= 0 ? 0 : (int)Math.Round(mapEngine.GetZoomLevel() * 100.0 / maxZoom);
        }
    }
}
