// Stand-in for the host platform's end of an entity query sent through the entity manager (its id, success and entity ids found).
using System;
using System.Collections;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityQueryCompletedEventArgs : System.EventArgs
    {
        public EntityQueryCompletedEventArgs(Guid uniqueId, bool success, IEnumerable result)
        {
            UniqueId = uniqueId;
            Success = success;
            Result = result;
        }

        public Guid UniqueId { get; }

        public bool Success { get; }

        public IEnumerable Result { get; }
    }
}
