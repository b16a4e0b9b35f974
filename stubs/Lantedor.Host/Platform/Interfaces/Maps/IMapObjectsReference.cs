// Stand-in for the host platform's register of the map objects shown by a map, by source (Lantedor.Platform.Interfaces.Maps.IMapObjectsReference).
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObjectsReference
    {
        /// <summary>The ids of the map objects registered.</summary>
        HashSet<Guid> GetMapObjectIds();

        /// <summary>The map objects that stay on the map whatever the view area.</summary>
        IList<IMapObject> GetStaticMapObjects();
    }
}
