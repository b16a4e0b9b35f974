// Stand-in for the host platform's change notice of one map object (Lantedor.Platform.Interfaces.Maps.MapUpdate).
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class MapUpdate
    {
        public MapUpdate(Guid id, MapObjectValidFlags flags, bool isLocalUpdate)
        {
            Id = id;
            Flags = flags;
            IsLocalUpdate = isLocalUpdate;
        }

        public Guid Id { get; }

        public MapObjectValidFlags Flags { get; }

        public bool IsLocalUpdate { get; }
    }
}
