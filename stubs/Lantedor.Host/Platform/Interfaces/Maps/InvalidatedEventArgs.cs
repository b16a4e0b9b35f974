// Stand-in for the host platform's map-object change notice (Lantedor.Platform.Interfaces.Maps.InvalidatedEventArgs):
// the objects added, removed and changed, and which query contexts the change is for.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class InvalidatedEventArgs : EventArgs
    {
        private readonly Func<MapObjectBuilderContext, bool> m_isSupported;

        public InvalidatedEventArgs(IList<IMapObject> addedItems, IList<IMapObject> removedItems, IList<IMapObject> invalidatedItems, bool forceUpdate = false, Func<MapObjectBuilderContext, bool> isSupported = null)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
            InvalidatedItems = invalidatedItems;
            ForceUpdate = forceUpdate;
            m_isSupported = isSupported;
        }

        public IList<IMapObject> AddedItems { get; }

        public IList<IMapObject> RemovedItems { get; }

        public IList<IMapObject> InvalidatedItems { get; }

        public bool ForceUpdate { get; }

        /// <summary>Whether the change is for the given context; without a test every context is concerned.</summary>
        public bool IsSupported(MapObjectBuilderContext context) => m_isSupported?.Invoke(context) ?? true;

        /// <summary>The changes of single objects: the object's id, what changed and whether the change was made here.</summary>
        public IList<(Guid Id, MapObjectValidFlags Flags, bool IsLocalUpdate)> Updates { get; set; }
    }
}
