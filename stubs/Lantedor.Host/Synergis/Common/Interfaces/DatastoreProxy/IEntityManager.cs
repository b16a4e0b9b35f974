// Stand-in for the host platform's datastore entity manager.
using System;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEntityManager
    {
        void ExecuteEntityQuery(EntityGuidQuery query);

        /// <summary>The entity of that Guid when it is a T, else null.</summary>
        T GetEntity<T>(Guid entity) where T : class, IBOEntity;

        /// <summary>The entity of that Guid when it is a T, loaded with at least the given fields; else null.</summary>
        T GetEntity<T>(Guid entity, ValidFlags flags) where T : class, IBOEntity;

        /// <summary>The entity of that Guid and type when it is a T, loaded with at least the given fields; else null.</summary>
        T GetEntity<T>(Guid entity, EntityType type, ValidFlags flags) where T : class, IBOEntity;

        /// <summary>Runs a query of custom entities; the result lists the Guids found.</summary>
        System.Threading.Tasks.Task<EntityQueryResult> EntityQueryAsync(CustomEntityPageQuery query);

        /// <summary>Raised when entities changed in the directory (or locally).</summary>
        event EventHandler<EntityInvalidatedEventArgs> EntityInvalidated;

        bool EntityExist(Guid entity, bool fromCache);

        /// <summary>The system's own configuration entity (holds the system-wide event-to-actions).</summary>
        IBOSystemConfiguration SystemConfiguration { get; }

        /// <summary>Queues a change of entities to run on the datastore's update thread.</summary>
        void QueueUpdateWorkItem(VoidDelegate method);

        /// <summary>Queues a change of entities and waits until it ran.</summary>
        void QueueAndWaitUpdateWorkItem(VoidDelegate method);

        /// <summary>Sends the changes to the directory.</summary>
        void UpdateDS();

        /// <summary>Sends the queued changes to the directory; false when the directory refused them.</summary>
        bool SafeUpdateDS();

        /// <summary>The entities of one type the proxy holds.</summary>
        System.Collections.Generic.IEnumerable<Guid> GetEntityList(EntityType type);
    }
}
