// Stand-in for the host platform's notice that entities of the datastore changed.
using System.Collections.Generic;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityInvalidatedEventArgs : System.EventArgs
    {
        public EntityInvalidatedEventArgs(IEnumerable<EventUpdateData> updates, bool isLocalUpdate = false, bool isRollbackUpdate = false)
        {
            Updates = new List<EventUpdateData>(updates);
            IsLocalUpdate = isLocalUpdate;
            IsRollbackUpdate = isRollbackUpdate;
        }

        /// <summary>The changed entities and which of their fields changed.</summary>
        public List<EventUpdateData> Updates { get; }

        /// <summary>The change was made by this process.</summary>
        public bool IsLocalUpdate { get; }

        /// <summary>The change undoes a refused local change.</summary>
        public bool IsRollbackUpdate { get; }
    }
}
