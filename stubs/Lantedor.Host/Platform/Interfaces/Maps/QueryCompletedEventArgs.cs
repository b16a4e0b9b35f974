// Stand-in for the host platform's map-object query result (Lantedor.Platform.Interfaces.Maps.QueryCompletedEventArgs).
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class QueryCompletedEventArgs : EventArgs
    {
        public QueryCompletedEventArgs(MapObjectBuilderContext context, IList<IMapObject> mapObjects)
        {
            Context = context;
            MapObjects = mapObjects;
        }

        public MapObjectBuilderContext Context { get; }

        public IList<IMapObject> MapObjects { get; }
    }
}
