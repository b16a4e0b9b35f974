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

        public IReadOnlyList<EventUpdateData> Updates { get; }
    }
}
