// Stand-in for the host datastore proxy's outcome of a save (UpdateDS): success, or the error that stopped it.
using Lantedor.Synergis.Common.Interfaces.Status;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public class EntityUpdateResult
    {
        public EntityUpdateResult(SystemError error)
        {
            Error = error;
        }

        public bool Success => Error == null;

        public SystemError Error { get; }
    }
}
