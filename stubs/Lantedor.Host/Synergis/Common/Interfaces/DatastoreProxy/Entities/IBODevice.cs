// Stand-in for the host platform's device business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBODevice : IBOEntity
    {
    }
}
