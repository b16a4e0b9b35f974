// Stand-in for the host platform's zone business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOZone : IBOEntity
    {
    }
}
