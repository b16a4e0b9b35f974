// Stand-in for the host platform's notice that entities were removed from the datastore.
using System.Collections.Generic;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityRemovedEventArgs : System.EventArgs
    {
        public EntityRemovedEventArgs(IEnumerable<EventUpdateData> updates)
        {
            Updates = new List<EventUpdateData>(updates);
        }

        /// <summary>The entities concerned.</summary>
        public IReadOnlyList<EventUpdateData> Updates { get; }

        public EntityRemovedEventArgs(IEnumerable<EventUpdateData> updates, bool isLocalUpdate)
            : this(updates)
        {
            IsLocalUpdate = isLocalUpdate;
        }

        /// <summary>Whether this client made the change.</summary>
        public bool IsLocalUpdate { get; }
    }
}
