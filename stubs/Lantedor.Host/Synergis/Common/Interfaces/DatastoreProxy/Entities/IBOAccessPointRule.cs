// Stand-in for the host platform's access rule business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAccessPointRule : IBOEntity
    {
    }
}
