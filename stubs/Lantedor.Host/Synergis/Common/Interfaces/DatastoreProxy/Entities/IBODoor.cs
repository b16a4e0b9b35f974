// Stand-in for the host platform's door business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBODoor : IBOEntity
    {
    }
}
