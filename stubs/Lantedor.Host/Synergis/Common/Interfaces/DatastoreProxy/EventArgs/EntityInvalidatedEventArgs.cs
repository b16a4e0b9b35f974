// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs
// (entities of the proxy's cache that changed in the directory).
using System.Collections.Generic;
using Lantedor.AccessControl.Core.Interfaces;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityInvalidatedEventArgs : System.EventArgs
    {
        public EntityInvalidatedEventArgs(IReadOnlyList<EntityUpdateData> updates)
        {
            Updates = updates;
        }

        public IReadOnlyList<EntityUpdateData> Updates { get; }
    }
}
