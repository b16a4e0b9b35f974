// Stand-in for the host platform's elevator business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOElevator : IBOEntity
    {
    }
}
