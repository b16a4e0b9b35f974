// The role's datastore proxy as the example host keeps it: the entities it was given, in memory, found by Guid and
// type; queries answer the Guids held; changes are applied at once.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Synergis.Common.Interfaces.Status;

namespace SMCUnitExample.Host
{
    /// <summary>
    /// Implements both the datastore proxy and its entity manager on one object, so both interfaces
    /// read and change the same dictionary.
    /// </summary>
    public sealed class HostDatastore : IDatastoreProxy, IEntityManager
    {
        /// <summary>
        /// Keyed by EntityGuid. A concurrent dictionary lets Add, RemoveEntity and lookups run from
        /// different threads; SyncRoot is not involved.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IBOEntity> m_entities = new ConcurrentDictionary<Guid, IBOEntity>();

        public HostDatastore(Guid applicationGuid)
        {
            ApplicationGuid = applicationGuid;
        }

        /// <summary>Adds (or replaces) an entity of the directory.</summary>
        public void Add(IBOEntity entity) => m_entities[entity.EntityGuid] = entity;

        public Guid ApplicationGuid { get; }
        /// <summary>
        /// Returns this object, so entity calls made through the proxy reach the same dictionary.
        /// </summary>
        public IEntityManager EntityManager => this;
        /// <summary>
        /// Reports a logged-on session with an empty user Guid and no administrator rights;
        /// CurrentUser is null to match.
        /// </summary>
        public bool IsLoggedOn => true;
        public Guid CurrentUserGuid => Guid.Empty;
        public bool IsAdministrator => false;
        public bool ObfuscateEntityNames => false;
        public bool IsInBackwardCompatibilityMode => false;
        public ApplicationType ApplicationType => ApplicationType.Unknown;
        /// <summary>
        /// Managers the host does not provide are null, so callers must check for null.
        /// MacroManager throws instead.
        /// </summary>
        public IFileCacheManager FileCacheManager => null;
        public IAlarmManager AlarmManager => null;
        public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IMacroManager MacroManager => throw new System.NotSupportedException();
        public IRequestManager RequestManager => null;
        public IEventManager EventManager => null;
        public IAuditTrailsManager AuditTrailsManager => null;
        public IActivityTrailsManager ActivityTrailsManager => null;
        public IWFCertificate WFCertificate => null;
        /// <summary>The role's report queries, when its host answers them (the archiver example does).</summary>
        public IReportManager ReportManager { get; set; }
        public IVisitorManager VisitorManager => null;
        public ILoginManager Login => null;
        public ISecurityManager SecurityManager => null;
        public ISecurityTokenManager SecurityTokenManager => null;
        public IWFFeatureFlag FeatureFlagManager => null;
        public ICorrelationManager CorrelationManager => null;
        /// <summary>
        /// These events accept subscriptions and drop them, so their handlers never run.
        /// </summary>
        public event EventHandler<RoutableReceivedEventArgs> RoutableReceived { add { } remove { } }
        public event EventHandler<LoggedOnEventArgs> LoggedOn { add { } remove { } }
        public event EventHandler<LoggedOffEventArgs> LoggedOff { add { } remove { } }
        public event EventHandler<LoggedOnEventArgs> BeforeLoggedOn { add { } remove { } }

        // The directory of this host changes only through Add and RemoveEntity, which tell no one.
        public event EventHandler<EntityInvalidatedEventArgs> EntityInvalidated { add { } remove { } }
        public event EventHandler<EntityAddedEventArgs> EntityAdded { add { } remove { } }
        public event EventHandler<EntityRemovedEventArgs> EntityRemoved { add { } remove { } }

        /// <summary>
        /// Returns null both for an unknown Guid and for an entity held that is not a T.
        /// </summary>
        public T GetEntity<T>(Guid entity) where T : class, IBOEntity => m_entities.TryGetValue(entity, out var e) ? e as T : null;
        /// <summary>
        /// Flags are ignored: everything held counts as loaded.
        /// </summary>
        public T GetEntity<T>(Guid entity, ValidFlags flags) where T : class, IBOEntity => GetEntity<T>(entity);
        public T GetEntity<T>(Guid entity, EntityType type, ValidFlags flags) where T : class, IBOEntity => GetEntity<T>(entity, type);
        /// <summary>
        /// Requires both a T and a matching Type, so an entity of another EntityType returns null
        /// even when it is a T.
        /// </summary>
        public T GetEntity<T>(Guid entity, EntityType type) where T : class, IBOEntity => GetEntity<T>(entity) is T e && e.Type == type ? e : null;
        /// <summary>
        /// Scans every entity for the first matching LogicalID and type; an entity with a null
        /// LogicalID never matches. With duplicate ids, which entity wins depends on dictionary
        /// enumeration order. fromCache is ignored.
        /// </summary>
        public T GetEntity<T>(int logicalId, EntityType type, bool fromCache) where T : class, IBOEntity
            => m_entities.Values.FirstOrDefault(e => e.LogicalID == logicalId && e.Type == type) as T;
        public T GetEntity<T>(int logicalId, bool fromCache) where T : class, IBOEntity
            => m_entities.Values.FirstOrDefault(e => e.LogicalID == logicalId) as T;
        /// <summary>
        /// fromCache is ignored; only the Guid counts.
        /// </summary>
        public bool EntityExist(Guid entity, bool fromCache) => m_entities.ContainsKey(entity);
        public List<Guid> GetEntityList(EntityType type) => m_entities.Values.Where(e => e.Type == type).Select(e => e.EntityGuid).ToList();
        /// <summary>
        /// A fresh object that nothing in this class locks on.
        /// </summary>
        public object SyncRoot { get; } = new object();
        /// <summary>
        /// The first entity implementing IBOSystemConfiguration, or null when none was added.
        /// </summary>
        public IBOSystemConfiguration SystemConfiguration => m_entities.Values.OfType<IBOSystemConfiguration>().FirstOrDefault();
        public IBOUser CurrentUser => null;

        /// <summary>
        /// Keeps the queried Guids that are held here, in query order; unknown Guids are dropped
        /// without error.
        /// </summary>
        public EntityGuidResult ExecuteEntityQuery(EntityGuidQuery query) => new EntityGuidResult(query.QueryData.Select(q => q.Item1).Where(m_entities.ContainsKey));
        public void EntityQuery(EntityGuidQuery query) { }
        public Task<Lantedor.Synergis.Common.Interfaces.WFEntityQueryResult> EntityQueryAsync(EntityGuidQuery query)
            => Task.FromResult(new Lantedor.Synergis.Common.Interfaces.WFEntityQueryResult(true, query.QueryData.Select(q => q.Item1).Where(m_entities.ContainsKey).ToArray()));
        public Task<EntityQueryResult> EntityQueryAsync(EntityTypeQuery query) => Task.FromResult(new EntityQueryResult(true, OfTypes(query.QueryTypeData)));
        /// <summary>
        /// Custom page queries always succeed with no Guids.
        /// </summary>
        public Task<EntityQueryResult> EntityQueryAsync(CustomEntityPageQuery query) => Task.FromResult(new EntityQueryResult(true, new Guid[0]));
        public EntityGuidResult ExecuteEntityQuery(EntityPageQuery query) => new EntityGuidResult(OfTypes(query.EntityTypes));
        public EntityGuidResult ExecuteEntityQuery(EntityTypeQuery query) => new EntityGuidResult(OfTypes(query.QueryTypeData));
        /// <summary>
        /// results and total are replaced; error is left as passed.
        /// </summary>
        public void EntityQuery(EntityTypeQuery query, ref List<Guid> results, ref SystemError error, ref int total)
        {
            results = OfTypes(query.QueryTypeData).ToList();
            total = results.Count;
        }

        /// <summary>
        /// Gives the Guids of every entity whose type is in the collection, in dictionary order. An
        /// empty collection gives an empty array.
        /// </summary>
        private Guid[] OfTypes(ICollection<EntityType> types) => m_entities.Values.Where(e => types.Contains(e.Type)).Select(e => e.EntityGuid).ToArray();
        public EntityQueryResult ExecuteEntityQuery(ApplicationPageQuery query) => new EntityQueryResult(true, new Guid[0]);

        /// <summary>
        /// This overload, taking IEntityTypeCollection, throws; the other overloads use
        /// IEntityTypeCollectionData.
        /// </summary>
        public List<Guid> ExpandHierarchy(IList<Guid> inclusion, IList<Guid> exclusion, IEntityTypeCollection entityTypes) => throw new NotSupportedException();

        public IEnumerable<(Guid EntityId, Version Version)> GetEntityVersion(IEnumerable<Guid> entityIds) => throw new NotSupportedException();

        /// <summary>
        /// Calls the walk below, then drops synchronised entities when asked. Every Guid the walk
        /// returns came from the dictionary, so the indexer finds it.
        /// </summary>
        public List<Guid> ExpandHierarchy(IList<Guid> inclusion, IList<Guid> exclusion, bool excludeSynchronizedEntities, IEntityTypeCollectionData entityTypes)
            => ExpandHierarchy(inclusion, exclusion, entityTypes).Where(g => !excludeSynchronizedEntities || !m_entities[g].Synchronised).ToList();

        /// <summary>
        /// Walks breadth-first from the included Guids through both Children and
        /// HierarchicalChildren. The entity type filter is not applied.
        /// </summary>
        public List<Guid> ExpandHierarchy(IList<Guid> inclusion, IList<Guid> exclusion, IEntityTypeCollectionData entityTypes)
        {
            var found = new List<Guid>();
            var pending = new Queue<Guid>(inclusion);
            while (pending.Count > 0)
            {
                var guid = pending.Dequeue();
                // Skipping Guids already found keeps cycles from looping forever. An excluded
                // entity is left out and its descendants are not reached through it; unknown Guids
                // are skipped. For example, with inclusion {A}, A's child B and B's child A, the
                // walk finds A, then B, then skips A again, giving [A, B].
                if (found.Contains(guid) || exclusion.Contains(guid) || !m_entities.TryGetValue(guid, out var entity))
                    continue;
                found.Add(guid);
                foreach (var child in entity.Children.Concat(entity.HierarchicalChildren))
                    pending.Enqueue(child);
            }
            // Guids are returned in visit order, each once.
            return found;
        }

        /// <summary>
        /// Work items run at once on the calling thread; the Wait variant below behaves the same.
        /// </summary>
        public void QueueUpdateWorkItem(Lantedor.VoidDelegate method) => method();
        public void QueueAndWaitUpdateWorkItem(Lantedor.VoidDelegate method) => method();
        /// <summary>
        /// Changes are applied directly to the entities held, so every update call reports success
        /// with nothing to save.
        /// </summary>
        public void UpdateDS() { }
        public bool SafeUpdateDS() => true;
        public bool UpdateDS(out SystemError systemError) { systemError = null; return true; }
        /// <summary>
        /// Completes synchronously: the callback runs before this returns, receiving a finished
        /// task whose result is the given state.
        /// </summary>
        public IAsyncResult BeginUpdateDS(AsyncCallback callback, object state)
        {
            var done = Task.FromResult<object>(state);
            callback?.Invoke(done);
            return done;
        }
        public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EntityUpdateResult EndUpdateDS(IAsyncResult asyncResult) => new Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EntityUpdateResult(null);
        /// <summary>
        /// Nothing is pending, so there is nothing to undo.
        /// </summary>
        public bool Rollback() => true;
        public System.Threading.Tasks.Task<Lantedor.Synergis.Common.Interfaces.Status.SystemError> DoUpdateAsync(Action update) => throw new System.NotSupportedException();
        public T GetEntity<T>(Guid entity, bool toLoad) where T : class, IBOEntity => throw new System.NotSupportedException();
        /// <summary>
        /// True only when the Guid was held.
        /// </summary>
        public bool RemoveEntity(Guid entity) => m_entities.TryRemove(entity, out _);
        /// <summary>
        /// Entities enter the directory only through Add; both CreateEntity overloads return null.
        /// </summary>
        public T CreateEntity<T>(EntityType type, bool local, string name, Guid entity) where T : class, IBOEntity => null;
        public T CreateEntity<T>(EntityType type) where T : class, IBOEntity => null;
        /// <summary>
        /// The explicitly implemented members from here on throw NotSupportedException, except the
        /// page-query EntityQuery and the no-op events.
        /// </summary>
        string Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy.ApplicationName => throw new System.NotSupportedException();
        IAsyncResult Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.BeginEntityQuery(EntityGuidQuery query, AsyncCallback callback, object state) => throw new System.NotSupportedException();
        int Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.BeginEntityQuery(EntityPageQuery query) => throw new System.NotSupportedException();
        int Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.BeginEntityQuery(EntityTypeQuery query) => throw new System.NotSupportedException();
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.EndEntityQuery(IAsyncResult asyncResult) => throw new System.NotSupportedException();
        /// <summary>
        /// Unlike the public overload taking fromCache, this interface form throws.
        /// </summary>
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.EntityExist(Guid entity) => throw new System.NotSupportedException();
        /// <summary>
        /// A visitor-groups-only cardholder group query gets no Guids. Any other page query gets
        /// the entities of its EntityTypes, and error is left as passed.
        /// </summary>
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.EntityQuery(EntityPageQuery query, ref List<Guid> results, ref SystemError error, ref int total)
        {
            // The host's cardholder groups hold no visitors.
            results = (query as CardholderGroupPageQuery)?.VisitorGroupsOnly == true ? new List<Guid>() : OfTypes(query.EntityTypes).ToList();
            // total always equals the number of Guids returned.
            total = results.Count;
        }
        System.Threading.Tasks.Task<EntityQueryResult> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.EntityQueryAsync(EntityPageQuery query) => throw new System.NotSupportedException();
        event EventHandler<EntityQueryCompletedEventArgs> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.EntityQueryCompleted { add { } remove { } }
        IList<ICustomField> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy.GetRelatedCustomFields(EntityType entityType, bool includeInherited) => throw new System.NotSupportedException();
        IList<ICustomField> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy.GetRelatedCustomFields(EntityTypeData entityTypeData, bool includeInherited) => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.HasChanges => throw new System.NotSupportedException();
        IIncidentManager Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy.IncidentManager => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.IsProxyThread() => throw new System.NotSupportedException();
        ILicenseManager Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy.LicenseManager => throw new System.NotSupportedException();
        event EventHandler<LoggingOffEventArgs> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy.LoggingOff { add { } remove { } }
        IBOServer Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.MainServer => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.SafeUpdateDS(out SystemError systemError) => throw new System.NotSupportedException();
        string Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.GetDebugDisplayForEntity(Guid entity, bool includeDetails) => throw new System.NotSupportedException();
        List<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager.GetEntitiesUsingNames(List<string> names, EntityType entityType) => throw new System.NotSupportedException();
    }
}
