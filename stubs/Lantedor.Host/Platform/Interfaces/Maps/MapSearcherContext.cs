// Stand-in for the host platform's map search request (Lantedor.Platform.Interfaces.Maps.MapSearcherContext).
using System;
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class MapSearcherContext
    {
        public MapSearcherContext(string searchText, Guid mapId, LatLngRectangle viewArea)
        {
            SearchText = searchText;
            MapId = mapId;
            ViewArea = viewArea;
        }

        public string SearchText { get; }

        public Guid MapId { get; }

        public LatLngRectangle ViewArea { get; }
    }
}
