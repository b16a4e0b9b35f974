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

        public IReadOnlyList<EventUpdateData> Updates { get; }
    }
}
