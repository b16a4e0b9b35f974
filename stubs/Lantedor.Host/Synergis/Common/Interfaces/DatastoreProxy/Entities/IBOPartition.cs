// Stand-in for the host's partition entity (a set of entities that users are granted access to).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOPartition : IBOEntity
    {
        /// <summary>Adds the entity to the partition; false when it was already in it.</summary>
        bool AddChild(Guid entity);

        /// <summary>Removes the entity from the partition; false when it was not in it.</summary>
        bool RemoveChild(Guid entity);
    }
}
