// Stand-in for the host platform's datastore entity manager.
using System;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEntityManager
    {
        void ExecuteEntityQuery(EntityGuidQuery query);

        /// <summary>The entity of that Guid when it is a T, else null.</summary>
        T GetEntity<T>(Guid entity) where T : class, IBOEntity;

        bool EntityExist(Guid entity, bool fromCache);

        /// <summary>The system's own configuration entity (holds the system-wide event-to-actions).</summary>
        IBOEntity SystemConfiguration { get; }

        /// <summary>Queues a change of entities to run on the datastore's update thread.</summary>
        void QueueUpdateWorkItem(VoidDelegate method);

        /// <summary>Queues a change of entities and waits until it ran.</summary>
        void QueueAndWaitUpdateWorkItem(VoidDelegate method);

        /// <summary>Sends the queued changes to the directory.</summary>
        void SafeUpdateDS();

        /// <summary>Raised when entities of the cache changed in the directory.</summary>
        event EventHandler<EventArgs.EntityInvalidatedEventArgs> EntityInvalidated;
    }
}
