// Stand-in for the host platform's end of an entity query sent through the entity manager (its id, success and entity ids found).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityQueryCompletedEventArgs : System.EventArgs
    {
        public EntityQueryCompletedEventArgs(int uniqueId, bool success, List<Guid> result)
        {
            UniqueId = uniqueId;
            Success = success;
            Result = result;
        }

        public int UniqueId { get; }

        public bool Success { get; }

        public List<Guid> Result { get; }
    }
}
