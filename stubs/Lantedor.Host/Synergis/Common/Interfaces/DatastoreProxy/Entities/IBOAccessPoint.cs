// Stand-in for the host platform's access point business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAccessPoint : IBOEntity
    {
    }
}
