// Stand-in for the host's partition entity (a set of entities that users are granted access to).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOPartition : IBOEntity
    {
    }
}
