// Stand-in for the host platform's partition entity.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOPartition : IBOEntity
    {
    }
}
