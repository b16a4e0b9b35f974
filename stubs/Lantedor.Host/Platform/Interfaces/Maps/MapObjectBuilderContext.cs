// Stand-in for the host platform's map-object query context (Lantedor.Platform.Interfaces.Maps.MapObjectBuilderContext):
// the map, view area, scale and page (and tile) map objects are built for.
using System;
using Lantedor.Mapping.Interface;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Epsilon.Common.Interfaces.Pages;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class MapObjectBuilderContext
    {
        public MapObjectBuilderContext(Guid mapId, LatLngRectangle viewArea, double scaleFactor, IPage page, ITileState tileState = null, bool isLiveQuery = true)
        {
            MapId = mapId;
            ViewArea = viewArea;
            ScaleFactor = scaleFactor;
            Page = page;
            TileState = tileState;
            IsLiveQuery = isLiveQuery;
        }

        public Guid MapId { get; }

        public LatLngRectangle ViewArea { get; }

        public double ScaleFactor { get; }

        public IPage Page { get; }

        public ITileState TileState { get; }

        /// <summary>The last flag the caller passes (false from a map's own query).</summary>
        public bool IsLiveQuery { get; }
    }
}
