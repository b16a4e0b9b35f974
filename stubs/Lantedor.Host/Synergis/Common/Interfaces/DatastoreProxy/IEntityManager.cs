// Stand-in for the host platform's datastore entity manager.
using System;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Status;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEntityManager
    {
        EntityGuidResult ExecuteEntityQuery(EntityGuidQuery query);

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

        event EventHandler<EntityAddedEventArgs> EntityAdded;

        event EventHandler<EntityRemovedEventArgs> EntityRemoved;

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

        /// <summary>The logged-on user.</summary>
        IBOUser CurrentUser { get; }

        /// <summary>Starts sending the changes to the directory.</summary>
        IAsyncResult BeginUpdateDS(AsyncCallback callback, object state);

        EntityUpdateResult EndUpdateDS(IAsyncResult asyncResult);

        /// <summary>The entity of that logical id (of that type), or null.</summary>
        T GetEntity<T>(int logicalId, EntityType type, bool fromCache) where T : class, IBOEntity;

        /// <summary>The entity of that logical id, or null.</summary>
        T GetEntity<T>(int logicalId, bool fromCache) where T : class, IBOEntity;
        EntityGuidResult ExecuteEntityQuery(EntityPageQuery query);

        EntityGuidResult ExecuteEntityQuery(EntityTypeQuery query);

        /// <summary>Creates an entity of that type, name and Guid.</summary>
        T CreateEntity<T>(EntityType type, bool local, string name, Guid entity) where T : class, IBOEntity;


        /// <summary>Writes the pending changes; false with the error when the directory refuses them.</summary>
        bool UpdateDS(out SystemError systemError);

        /// <summary>Drops the pending changes.</summary>
        bool Rollback();

        EntityQueryResult ExecuteEntityQuery(ApplicationPageQuery query);

        T GetEntity<T>(Guid entity, EntityType type) where T : class, IBOEntity;

        /// <summary>Deletes the entity; false when it could not be deleted.</summary>
        bool RemoveEntity(Guid entity);

        /// <summary>A new entity of that type, or null when it cannot be created.</summary>
        T CreateEntity<T>(EntityType type) where T : class, IBOEntity;

        /// <summary>Runs a query of every entity of some types; the result lists the Guids found.</summary>
        System.Threading.Tasks.Task<EntityQueryResult> EntityQueryAsync(EntityTypeQuery query);

        /// <summary>Runs a query of entities by Guid; the result lists the Guids found.</summary>
        System.Threading.Tasks.Task<WFEntityQueryResult> EntityQueryAsync(EntityGuidQuery query);
        /// <summary>Runs a query of entities by Guid and waits for it.</summary>
        void EntityQuery(EntityGuidQuery query);

        /// <summary>The entities of the given types among the included entities and their descendants, less the excluded ones (and, when asked, less the entities synchronized from another system).</summary>
        List<Guid> ExpandHierarchy(IList<Guid> inclusion, IList<Guid> exclusion, bool excludeSynchronizedEntities, IEntityTypeCollectionData entityTypes);

        /// <summary>The entities of the given types among the included entities and their descendants, less the excluded ones.</summary>
        List<Guid> ExpandHierarchy(IList<Guid> inclusion, IList<Guid> exclusion, IEntityTypeCollectionData entityTypes);
        /// <summary>The entities of one type the proxy holds.</summary>
        List<Guid> GetEntityList(EntityType type);

        /// <summary>The main directory server (null before it is known).</summary>
        IBOServer MainServer { get; }
        /// <summary>True while changes wait for UpdateDS.</summary>
        bool HasChanges { get; }
        event EventHandler<EntityQueryCompletedEventArgs> EntityQueryCompleted;
        /// <summary>Starts a query; its result comes with EntityQueryCompleted under the id returned.</summary>
        int BeginEntityQuery(EntityPageQuery query);
        int BeginEntityQuery(EntityTypeQuery query);
        IAsyncResult BeginEntityQuery(EntityGuidQuery query, AsyncCallback callback, object state);
        void EndEntityQuery(IAsyncResult asyncResult);
        /// <summary>True on the proxy's own thread.</summary>
        bool IsProxyThread();

        bool EntityExist(Guid entity);

        /// <summary>Runs the query; the entities found, the error and the total count come back in the arguments.</summary>
        void EntityQuery(EntityPageQuery query, ref List<Guid> results, ref SystemError error, ref int total);
        void EntityQuery(EntityTypeQuery query, ref List<Guid> results, ref SystemError error, ref int total);
        bool SafeUpdateDS(out SystemError systemError);
        System.Threading.Tasks.Task<EntityQueryResult> EntityQueryAsync(EntityPageQuery query);

        /// <summary>Runs the changes on the update thread and writes them; the error, or null when they were saved.</summary>
        System.Threading.Tasks.Task<Lantedor.Synergis.Common.Interfaces.Status.SystemError> DoUpdateAsync(Action update);

        /// <summary>The entity, loaded from the directory when toLoad is set and it is not cached; null when unknown.</summary>
        T GetEntity<T>(Guid entity, bool toLoad) where T : class, IBOEntity;

        /// <summary>The object to lock while reading several entities as one consistent set.</summary>
        object SyncRoot { get; }
    
        /// <summary>A line describing the entity for diagnostics (its name, type and id).</summary>
        string GetDebugDisplayForEntity(Guid entity, bool includeDetails);

        /// <summary>The Guids of the entities of that type bearing one of those names.</summary>
        List<Guid> GetEntitiesUsingNames(List<string> names, EntityType entityType);

        /// <summary>The entities of the inclusion (areas and groups expanded to their members of those types) less those of the exclusion.</summary>
        List<Guid> ExpandHierarchy(IList<Guid> inclusion, IList<Guid> exclusion, Lantedor.Synergis.Common.Config.IEntityTypeCollection entityTypes);

        /// <summary>The software version of each of those entities (roles, servers) that reports one.</summary>
        IEnumerable<(Guid EntityId, Version Version)> GetEntityVersion(IEnumerable<Guid> entityIds);
    }
}
