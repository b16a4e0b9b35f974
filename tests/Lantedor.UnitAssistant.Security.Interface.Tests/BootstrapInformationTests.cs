/*
 * Checks that bootstrap information stored as AES-encrypted JSON in a custom entity's XmlInfo is
 * read back equal by BootstrapInformationProvider. It also checks that an entity with empty
 * information makes the provider throw CertificateManagementException. The provider reaches its
 * data only through Proxy, which answers entity queries and lookups for the single CustomEntity it
 * holds. CustomEntity carries the bootstrap entity's name and custom type under a fresh guid;
 * Proxy matches queries against that type and lookups against that guid. Members of both classes
 * that hold no data for these tests return empty or null values, or throw when called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Platform.Common;
using Lantedor.Security.Cryptography;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.UnitAssistant.Security.Interface.CertificateManagement;
using Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model;
using Newtonsoft.Json;
using Xunit;

namespace Lantedor.UnitAssistant.Security.Interface.Tests
{
    public class BootstrapInformationTests
    {
        [Fact]
        public async Task Bootstrap_information_stored_encrypted_in_its_custom_entity_reads_back()
        {
            // The policy pairs a two-year duration with a one-day duration. It is followed by a
            // chain built from one string plus an array of one more string, and then the profile
            // URI.
            var expected = new BootstrapInformation(
                new BootstrapSecurityPolicy(new GregorianDuration(2, DurationUnit.Year), new GregorianDuration(1, DurationUnit.Day)),
                new CertificateChain("Q0VSVA==", new[] { "Uk9PVA==" }),
                new Uri("https://localhost/profiles/unit"));
            // The object is serialized to JSON with Newtonsoft and encrypted with the default AES
            // encryptor before it is stored, which is the form the provider has to undo.
            var entity = new CustomEntity { XmlInfo = AesEncryptor.Default.Encrypt(JsonConvert.SerializeObject(expected)) };
            // The host name from the profile URI must not show in the stored text, so the JSON is
            // not kept readable.
            Assert.DoesNotContain("localhost", entity.XmlInfo);

            // The provider reaches the entity only through this proxy.
            var provider = new BootstrapInformationProvider(new Proxy(entity));

            var actual = await provider.GetBootstrapInformationAsync();

            // Equals compares the whole object, so the policy durations, the chain and the URI
            // must all survive encryption and JSON.
            Assert.True(expected.Equals(actual));
        }

        [Fact]
        public async Task A_custom_entity_without_information_is_an_error()
        {
            // The entity keeps the same name and type but has no stored information.
            var provider = new BootstrapInformationProvider(new Proxy(new CustomEntity { XmlInfo = "" }));

            // An entity that is found but holds no information must fail with this exception type,
            // not come back as null.
            await Assert.ThrowsAsync<CertificateManagementException>(() => provider.GetBootstrapInformationAsync());
        }

        /// <summary>
        /// Implements IBOCustomEntity so that only the members a reader of bootstrap information
        /// needs hold data: a fresh guid, the bootstrap entity name and custom type, and a settable
        /// XmlInfo. The other members return fixed defaults or empty lists, or throw.
        /// </summary>
        private sealed class CustomEntity : IBOCustomEntity
        {
            /// <summary>
            /// These explicit interface members can be reached only through the interface, and each
            /// throws NotSupportedException if used.
            /// </summary>
            System.Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.FederationLogicalParent => throw new System.NotSupportedException();
            System.Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.CustomFieldProviderGuid => throw new System.NotSupportedException();
            void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.SetCustomFieldImageValue(System.Guid customFieldGuid, System.Guid imageGuid) => throw new System.NotSupportedException();
            bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.AreCustomFieldValuesPresent() => throw new System.NotSupportedException();
            object Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.GetCustomFieldValue(System.Guid customFieldGuid) => throw new System.NotSupportedException();
            void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.SetCustomFieldValue(System.Guid customFieldGuid, object value) => throw new System.NotSupportedException();
            /// <summary>
            /// A new guid per instance, so each test's proxy matches only its own entity.
            /// </summary>
            public Guid EntityGuid { get; } = Guid.NewGuid();
            /// <summary>
            /// Defaults to the name that the bootstrap information is stored under.
            /// </summary>
            public string Name { get; set; } = CustomEntityBootstrapInformation.CustomEntityName;
            public EntityType Type => EntityType.CustomEntity;
            public bool Running => true;
            public List<Guid> Children { get; } = new List<Guid>();
            /// <summary>
            /// Reports no event-to-action entries and hands back a null collection.
            /// </summary>
            public bool GetEvent2Action(bool includeInherited, out Collection<IActionEventInfo> infos) { infos = null; return false; }
            /// <summary>
            /// Must not be null, because Proxy.EntityQueryAsync reads .Value to filter by type.
            /// </summary>
            public Guid? CustomEntityType => CustomEntityBootstrapInformation.CustomEntityType;
            /// <summary>
            /// Holds the encrypted JSON that the provider decrypts; the tests set it directly.
            /// </summary>
            public string XmlInfo { get; set; }
            public RunningState RunningState => RunningState.Online;
            public string Description { get; set; }
            public Guid CustomIcon { get; set; }
            public int? LogicalID { get; set; }
            public bool IsFederated => false;
            public int? OriginalVersion => null;
            public string OriginalDirectory => null;
            public EntityOwners Owners => null;
            public IList<Guid> HierarchicalParents { get; } = new List<Guid>();
            public bool HasState(States state) => false;
            /// <summary>
            /// Returns false for a child that is already present instead of adding it twice.
            /// </summary>
            public bool AddChild(Guid child) { if (Children.Contains(child)) return false; Children.Add(child); return true; }
            /// <summary>
            /// List.Remove returns false when the child is absent.
            /// </summary>
            public bool RemoveChild(Guid child) => Children.Remove(child);
            public Lantedor.Synergis.Common.CustomEntityTypeDescriptor TypeDescriptor => null;
            public bool Synchronised => false;
            public bool Shared => false;
            public bool IsOwnedByPlugin => false;
            public bool NewlyCreated => false;
            public List<Guid> Partitions { get; } = new List<Guid>();
            public List<Guid> HierarchicalChildren { get; } = new List<Guid>();
            public void AddHierarchicalChildren(Guid child) { }
            public void RemoveHierarchicalChildren(Guid child) { }
            /// <summary>
            /// Leaves the passed list untouched and reports no parents.
            /// </summary>
            public bool GetAllParents(ref List<Guid> parents, bool recursive) => false;
            /// <summary>
            /// Every member from here to the end of the class throws NotImplementedException, so
            /// any call to one ends the test with that exception.
            /// </summary>
            public bool HasCapabilities(Lantedor.Synergis.Common.CustomEntityTypeCapabilities capabilities) => throw new NotImplementedException();
            public void AddOwner(Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.EntityOwnershipInfo owner) => throw new NotImplementedException();
            public bool BeginEdit() => throw new NotImplementedException();
            public void EndEdit() => throw new NotImplementedException();
            public bool CanDiagnose => throw new NotImplementedException();
            public string DebugDisplay => throw new NotImplementedException();
            public bool Deleted => throw new NotImplementedException();
            public DateTime EffectiveCreationTime => throw new NotImplementedException();
            public EntityTypeData EntityTypeData => throw new NotImplementedException();
            public List<Guid> EventFilters => throw new NotImplementedException();
            public bool GetAllHierarchicalParents(ref List<Guid> parents) => throw new NotImplementedException();
            public bool HiddenFromUI => throw new NotImplementedException();
            public List<Guid> InformationProviders => throw new NotImplementedException();
            public bool IsBeingEdited => throw new NotImplementedException();
            public bool IsDeletable => throw new NotImplementedException();
            public bool IsImportedFromExternalSystem => throw new NotImplementedException();
            public bool IsReadOnly => throw new NotImplementedException();
            public bool IsSynchronizedFromPlugin => throw new NotImplementedException();
            public bool LoggedOnUserHasAccess(EntityAccessLevel accessLevel) => throw new NotImplementedException();
            public bool LoggedOnUserHasPrivilege(Privilege privilege) => throw new NotImplementedException();
            public EntityMaintenance Maintenance => throw new NotImplementedException();
            public List<Guid> NetworkChildren => throw new NotImplementedException();
            public Guid NetworkParent => throw new NotImplementedException();
            public IList<Guid> Parents => throw new NotImplementedException();
            public int SubType => throw new NotImplementedException();
            public IList<Guid> LinkedMaps => throw new NotImplementedException();
        }

        /// <summary>
        /// Acts as both the datastore proxy and its entity manager for one CustomEntity. A query by
        /// that entity's custom type or a lookup by its guid finds it. Every other query returns an
        /// empty result, the managers are null, and the remaining members throw.
        /// </summary>
        private sealed class Proxy : IDatastoreProxy, IEntityManager
        {
            /// <summary>
            /// The only entity this proxy can return.
            /// </summary>
            private readonly CustomEntity m_entity;
            public Proxy(CustomEntity entity) { m_entity = entity; }

            /// <summary>
            /// Empty guids and false flags describe an application with no logged-on user.
            /// </summary>
            public Guid ApplicationGuid => Guid.Empty;
            public bool IsAdministrator => false;
            /// <summary>
            /// Returns this same object, so entity calls made through EntityManager reach the same
            /// single entity.
            /// </summary>
            public IEntityManager EntityManager => this;
            public IFileCacheManager FileCacheManager => null;
            public IAlarmManager AlarmManager => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IMacroManager MacroManager => throw new System.NotSupportedException();
            public IRequestManager RequestManager => null;
            public IEventManager EventManager => null;
            public IAuditTrailsManager AuditTrailsManager => null;
            public IActivityTrailsManager ActivityTrailsManager => null;
            public IWFCertificate WFCertificate => null;
            public IReportManager ReportManager => null;
            /// <summary>
            /// The accessors ignore handlers, so subscribing works but the event is never raised;
            /// the same holds for every event below.
            /// </summary>
            public event EventHandler<RoutableReceivedEventArgs> RoutableReceived { add { } remove { } }
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ILoginManager Login => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ISecurityManager SecurityManager => null;
            public Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.IWFFeatureFlag FeatureFlagManager => null;
            public Guid CurrentUserGuid => Guid.Empty;
            public bool IsInBackwardCompatibilityMode => false;

            /// <summary>
            /// Returns the entity's guid only when its custom type is among the query's
            /// CustomTypes. A query for the bootstrap type yields one guid, and any other list of
            /// types yields none. The success flag is always true.
            /// </summary>
            public Task<EntityQueryResult> EntityQueryAsync(CustomEntityPageQuery query)
                => Task.FromResult(new EntityQueryResult(true, query.CustomTypes.Contains(m_entity.CustomEntityType.Value) ? new[] { m_entity.EntityGuid } : new Guid[0]));
            /// <summary>
            /// Returns the entity only for its own guid; the as T cast gives null when T is an
            /// entity interface that CustomEntity does not implement.
            /// </summary>
            public T GetEntity<T>(Guid entity) where T : class, IBOEntity => entity == m_entity.EntityGuid ? m_entity as T : null;
            /// <summary>
            /// Flags and entity type are ignored here and in the type overload below; both defer to
            /// the guid lookup.
            /// </summary>
            public T GetEntity<T>(Guid entity, ValidFlags flags) where T : class, IBOEntity => GetEntity<T>(entity);
            public T GetEntity<T>(Guid entity, EntityType type, ValidFlags flags) where T : class, IBOEntity => GetEntity<T>(entity);
            public event EventHandler<EntityInvalidatedEventArgs> EntityInvalidated { add { } remove { } }
            public event EventHandler<EntityAddedEventArgs> EntityAdded { add { } remove { } }
            public event EventHandler<EntityRemovedEventArgs> EntityRemoved { add { } remove { } }
            /// <summary>
            /// Guid, page and type queries run synchronously and always find nothing.
            /// </summary>
            public EntityGuidResult ExecuteEntityQuery(EntityGuidQuery query) => new EntityGuidResult(new Guid[0]);
            /// <summary>
            /// True only for the held entity's guid, whatever fromCache says.
            /// </summary>
            public bool EntityExist(Guid entity, bool fromCache) => entity == m_entity.EntityGuid;
            public System.Collections.Generic.List<Guid> GetEntityList(EntityType type) => new System.Collections.Generic.List<Guid>();
            public object SyncRoot => throw new NotSupportedException();
            public IBOSystemConfiguration SystemConfiguration => null;
            /// <summary>
            /// Both work-item methods run the delegate at once on the calling thread, so a queued
            /// update has finished before the call returns.
            /// </summary>
            public void QueueUpdateWorkItem(VoidDelegate method) => method();
            public void QueueAndWaitUpdateWorkItem(VoidDelegate method) => method();
            public void UpdateDS() { }
            public bool SafeUpdateDS() => true;
            public IVisitorManager VisitorManager => null;
            public IBOUser CurrentUser => null;
            public IAsyncResult BeginUpdateDS(AsyncCallback callback, object state) => throw new NotSupportedException();
            public string GetDebugDisplayForEntity(Guid entity, bool includeDetails) => throw new NotSupportedException();
            public List<Guid> GetEntitiesUsingNames(List<string> names, Lantedor.Synergis.Common.Enumerations.EntityType entityType) => throw new NotSupportedException();
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EntityUpdateResult EndUpdateDS(IAsyncResult asyncResult) => throw new NotImplementedException();
            /// <summary>
            /// Lookups by logical id always return null.
            /// </summary>
            public T GetEntity<T>(int logicalId, EntityType type, bool fromCache) where T : class, IBOEntity => null;
            public T GetEntity<T>(int logicalId, bool fromCache) where T : class, IBOEntity => null;
            public bool IsLoggedOn => false;
            public event EventHandler<LoggedOnEventArgs> LoggedOn { add { } remove { } }
            public event EventHandler<LoggedOffEventArgs> LoggedOff { add { } remove { } }
            public event EventHandler<LoggedOnEventArgs> BeforeLoggedOn { add { } remove { } }
            public ISecurityTokenManager SecurityTokenManager => null;
            public Lantedor.Synergis.Common.Enumerations.ApplicationType ApplicationType => Lantedor.Synergis.Common.Enumerations.ApplicationType.Unknown;
            public bool ObfuscateEntityNames => false;
            public EntityGuidResult ExecuteEntityQuery(EntityPageQuery query) => new EntityGuidResult(new Guid[0]);
            public EntityGuidResult ExecuteEntityQuery(EntityTypeQuery query) => new EntityGuidResult(new Guid[0]);
            public EntityQueryResult ExecuteEntityQuery(ApplicationPageQuery query) => new EntityQueryResult(true, new Guid[0]);
            /// <summary>
            /// Entity creation always returns null, so nothing new can be added.
            /// </summary>
            public T CreateEntity<T>(EntityType type, bool local, string name, Guid entity) where T : class, IBOEntity => null;
            
            /// <summary>
            /// Reports a successful update with no error.
            /// </summary>
            public bool UpdateDS(out Lantedor.Synergis.Common.Interfaces.Status.SystemError systemError) { systemError = null; return true; }
            /// <summary>
            /// Rollback always reports success.
            /// </summary>
            public bool Rollback() => true;
            public Task<Lantedor.Synergis.Common.Interfaces.Status.SystemError> DoUpdateAsync(Action update) => throw new NotImplementedException();
            public T GetEntity<T>(Guid entity, bool toLoad) where T : class, IBOEntity => throw new NotImplementedException();
            /// <summary>
            /// Removal never succeeds.
            /// </summary>
            public bool RemoveEntity(Guid entity) => false;
            public T GetEntity<T>(Guid entity, EntityType type) where T : class, IBOEntity => GetEntity<T>(entity);
            public T CreateEntity<T>(EntityType type) where T : class, IBOEntity => null;
            /// <summary>
            /// Type and guid queries complete at once with empty, successful results.
            /// </summary>
            public Task<EntityQueryResult> EntityQueryAsync(EntityTypeQuery query) => Task.FromResult(new EntityQueryResult(true, new Guid[0]));
            public Task<Lantedor.Synergis.Common.Interfaces.WFEntityQueryResult> EntityQueryAsync(EntityGuidQuery query) => Task.FromResult(new Lantedor.Synergis.Common.Interfaces.WFEntityQueryResult(true, new Guid[0]));
            public void EntityQuery(EntityGuidQuery query) { }
            /// <summary>
            /// Hierarchy expansion returns a new empty list for these two overloads.
            /// </summary>
            public System.Collections.Generic.List<Guid> ExpandHierarchy(System.Collections.Generic.IList<Guid> inclusion, System.Collections.Generic.IList<Guid> exclusion, bool excludeSynchronizedEntities, Lantedor.Synergis.Common.Config.IEntityTypeCollectionData entityTypes) => new System.Collections.Generic.List<Guid>();
            public System.Collections.Generic.List<Guid> ExpandHierarchy(System.Collections.Generic.IList<Guid> inclusion, System.Collections.Generic.IList<Guid> exclusion, Lantedor.Synergis.Common.Config.IEntityTypeCollectionData entityTypes) => new System.Collections.Generic.List<Guid>();
            /// <summary>
            /// This overload throws, unlike the two above it.
            /// </summary>
            public System.Collections.Generic.List<Guid> ExpandHierarchy(System.Collections.Generic.IList<Guid> inclusion, System.Collections.Generic.IList<Guid> exclusion, Lantedor.Synergis.Common.Config.IEntityTypeCollection entityTypes) => throw new NotSupportedException();
            public System.Collections.Generic.IEnumerable<(Guid EntityId, Version Version)> GetEntityVersion(System.Collections.Generic.IEnumerable<Guid> entityIds) => throw new NotSupportedException();
            public Lantedor.Platform.Interfaces.Correlation.ICorrelationManager CorrelationManager => null;
            public string ApplicationName => throw new NotImplementedException();
            public IList<ICustomField> GetRelatedCustomFields(EntityType entityType, bool includeInherited) => throw new NotImplementedException();
            public IIncidentManager IncidentManager => throw new NotImplementedException();
            public ILicenseManager LicenseManager => throw new NotImplementedException();
            public event EventHandler<LoggingOffEventArgs> LoggingOff { add { } remove { } }
            public IAsyncResult BeginEntityQuery(EntityGuidQuery query, AsyncCallback callback, object state) => throw new NotImplementedException();
            public int BeginEntityQuery(EntityPageQuery query) => throw new NotImplementedException();
            public int BeginEntityQuery(EntityTypeQuery query) => throw new NotImplementedException();
            public void EndEntityQuery(IAsyncResult asyncResult) => throw new NotImplementedException();
            public bool EntityExist(Guid entity) => throw new NotImplementedException();
            public event EventHandler<EntityQueryCompletedEventArgs> EntityQueryCompleted { add { } remove { } }
            public bool HasChanges => throw new NotImplementedException();
            public bool IsProxyThread() => throw new NotImplementedException();
            public IBOServer MainServer => throw new NotImplementedException();
            public IList<ICustomField> GetRelatedCustomFields(EntityTypeData entityTypeData, bool includeInherited) => throw new NotImplementedException();
            public void EntityQuery(EntityPageQuery query, ref List<Guid> results, ref Lantedor.Synergis.Common.Interfaces.Status.SystemError error, ref int total) => throw new NotImplementedException();
            public void EntityQuery(EntityTypeQuery query, ref List<Guid> results, ref Lantedor.Synergis.Common.Interfaces.Status.SystemError error, ref int total) => throw new NotImplementedException();
            public bool SafeUpdateDS(out Lantedor.Synergis.Common.Interfaces.Status.SystemError systemError) => throw new NotImplementedException();
            /// <summary>
            /// The page query overload throws, unlike the custom page query overload that finds the
            /// entity.
            /// </summary>
            public Task<EntityQueryResult> EntityQueryAsync(EntityPageQuery query) => throw new NotImplementedException();
        }
    }
}
