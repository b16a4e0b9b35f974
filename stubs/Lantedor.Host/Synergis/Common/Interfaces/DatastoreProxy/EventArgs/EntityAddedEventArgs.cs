// Stand-in for the host platform's notice that entities were added to the datastore.
using System.Collections.Generic;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityAddedEventArgs : System.EventArgs
    {
        public EntityAddedEventArgs(IEnumerable<EventUpdateData> updates)
        {
            Updates = new List<EventUpdateData>(updates);
        }

        /// <summary>The entities concerned.</summary>
        public IReadOnlyList<EventUpdateData> Updates { get; }

        public EntityAddedEventArgs(IEnumerable<EventUpdateData> updates, bool isLocalUpdate)
            : this(updates)
        {
            IsLocalUpdate = isLocalUpdate;
        }

        /// <summary>Whether this client made the change.</summary>
        public bool IsLocalUpdate { get; }
    }
}
