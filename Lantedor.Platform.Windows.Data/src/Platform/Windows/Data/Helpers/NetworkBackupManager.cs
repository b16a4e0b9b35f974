/*
 * Saves a workspace's network, server and route entities to an encrypted file, and later restores
 * the workspace from such a file. Saving queries each entity type with a fixed validity mask and
 * copies each business object into a JSON-serializable mirror class. The UTF-8 JSON is then
 * encrypted with Windows data protection for the current user. Restoring first takes an automatic
 * backup, then, in one entity-manager work item, deletes entities the file lacks, creates missing
 * ones, copies values and parent–child links back through each mirror's UpdateBO, and commits or
 * rolls back. A static semaphore serializes automatic backups and restores, and automatic backup
 * files carry a per-minute sequence number and are pruned to a configured count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.IO;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using static Lantedor.Synergis.Common.Config.Define;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.AccessConnector;
using Lantedor.Synergis.Common.Interfaces.AccessConnector.Parameters;
using Lantedor.Synergis.Common.Interfaces.AuditTrail;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Synergis.Common.Interfaces.Status;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.AuditTrail.ActivityTrailInfo;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Data.Helpers
{
    /// <summary>
    /// Helper class to manage Network Backup and restoration instances
    /// </summary>
    public partial class NetworkBackupManager
    {
        #region Private Variables

        /// <summary>
        /// Root folder for backup files; the constructor creates it, and automatic backups are
        /// written and pruned only inside it.
        /// </summary>
        public static readonly string DefaultPath = Path.Combine(Lantedor.Synergis.Common.Config.Define.Product.LocalApplicationData, "NetworkBackup");
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(NetworkBackupManager));
        /// <summary>
        /// UTC time of the last automatic backup, shared by every instance; AutoBackUpAsyncInternal
        /// drops a request that comes within 0.1 seconds of it.
        /// </summary>
        private static DateTime s_timeLastAutosave;
        /// <summary>
        /// Single-slot lock shared by all instances so that an automatic backup and a restore never
        /// run at the same time; it is not reentrant, so code already holding it must not call
        /// AutoBackUpAsync.
        /// </summary>
        private static readonly SemaphoreSlim s_lock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Validity masks passed to GetEntities for servers, networks and routes; saving,
        /// comparing, prefetching and deleting all use the same mask per type, so each of them sees
        /// the same set of entities.
        /// </summary>
        private static readonly ValidFlags s_serverValidFlags = (ValidFlags)0x80022123;
        private static readonly ValidFlags s_networkValidFlags = (ValidFlags)0x801A1013;
        private static readonly ValidFlags s_routeValidFlags = (ValidFlags)0x80000003;
        /// <summary>
        /// Instance handed out by GetInstance; it is created on the first call only.
        /// </summary>
        private static NetworkBackupManager s_instance;
        /// <summary>
        /// Matches names of the form a_b_NN.netbak, as written by AutoBackUpAsyncInternal; only
        /// files matching it are counted and pruned by DeleteExtraAutoBackups, and other files in
        /// the folder are left alone.
        /// </summary>
        private static readonly Regex s_autobackupRegex = new Regex(@".*?_.*?_\d\d.netbak$");
        /// <summary>
        /// Number of matching automatic backups to keep; it is read from the workspace options on
        /// each SaveBackupAsync and stays zero until the first save sets it.
        /// </summary>
        private int m_backupsToKeep;
        private IWorkspace m_workspace;
        #endregion

        #region properties
        /// <summary>
        /// Raised by SerializableNetworkConfig.ThrowIfForDifferentSystem when the backup's default
        /// network differs from the workspace's, so a restore stops before any entity is changed.
        /// </summary>
        public class InvalidSystemException : Exception
        {
            public InvalidSystemException() { }
            public InvalidSystemException(string message) : base(message) { }
            public InvalidSystemException(string message, Exception inner) : base(message, inner) { }
        }
        #endregion

        

        /// <summary>
        /// Object to serialize in json for a network config
        /// </summary>
        private class SerializableNetworkConfig
        {
            /// <summary>
            /// Root object of a backup file; JsonSerializer writes and reads these public
            /// properties, and IPAddress values go through IPAddressConverter.
            /// </summary>
            public List<SerializableNetwork> Networks { get; set; }
            public List<SerializableServer> Servers { get; set; }
            public List<SerializableRoute> Routes { get; set; }
            /// <summary>
            /// Guid of the system's default network when the backup was taken; it serves as the
            /// system identity checked by ThrowIfForDifferentSystem.
            /// </summary>
            public Guid DefaultNetwork { get; set; }

            /// <summary>
            /// List of changes that were about to happen
            /// If those changes can be reversed, they are reversed and the config is restored
            /// </summary>
            public List<string> Changes { get; set; }

            /// <summary>
            /// Parameterless constructor used by JsonSerializer when reading a backup file.
            /// </summary>
            public SerializableNetworkConfig()
            {

            }
            /// <summary>
            /// Snapshots each business object into its serializable mirror and copies the change
            /// list, so later edits to the entities or to the caller's list do not alter the object
            /// being saved.
            /// </summary>
            public SerializableNetworkConfig(Guid defaultNetwork, IEnumerable<IBONetwork> networks, IEnumerable<IBOServer> servers, IEnumerable<IBORoute> routes, IEnumerable <string> changes)
            {
                Networks = networks.Select((i) => new SerializableNetwork(i)).ToList();
                Servers = servers.Select((i) => new SerializableServer(i)).ToList();
                Routes = routes.Select((i) => new SerializableRoute(i)).ToList();
                DefaultNetwork = defaultNetwork;
                Changes = new List<string>(changes);
            }

            /// <summary>
            /// Make sure that the current system is the same one as the one that this configuration is for
            /// </summary>
            /// <exception cref="InvalidSystemException"></exception>
            public void ThrowIfForDifferentSystem(IWorkspace workspace)
            {
                // Reads the current default network from the system configuration entity; a
                // mismatch with the saved one throws before the restore work item starts.
                IBOSystemConfiguration sysconf = workspace.Proxy.EntityManager.GetEntity<IBOSystemConfiguration>(Guids.SystemConfiguration);
                Guid currentDefaultNetwork = sysconf.DefaultNetwork;
                if (DefaultNetwork != currentDefaultNetwork)
                {
                    throw new InvalidSystemException("Cannot load from this backup, since it was taken from a different system");
                }
            }
        }
        /// <summary>
        /// Fields common to networks, servers and routes, plus the shared restore logic; subclasses
        /// add their own fields and extend UpdateBO and ShouldCreate.
        /// </summary>
        private class SerializableEntity
        {

            public Guid EntityGuid { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public Guid CustomIcon { get; set; }
            public int? LogicalID { get; set; }
            /// <summary>
            /// Initialized so that JSON lacking the property yields an empty list instead of null;
            /// the constructor taking a business object replaces it with a copy of the entity's
            /// children.
            /// </summary>
            public List<Guid> Children { get; set; } = new List<Guid>();
            /// <summary>
            /// A federated entity is not recreated by a restore (see ShouldCreate) and is never
            /// selected for deletion in DeleteEntitiesNotInConfig.
            /// </summary>
            public bool IsFederated { get; set; }
           


            public SerializableEntity()
            {
            }
            public SerializableEntity(IBOEntity entity)
            {
                EntityGuid = entity.EntityGuid;
                Name = entity.Name;
                Description = entity.Description;
                CustomIcon = entity.CustomIcon;
                LogicalID = entity.LogicalID;
                Children = new List<Guid>(entity.Children);
                IsFederated = entity.IsFederated;
            }

            /// <summary>
            /// Adds or removes a relationship to as need when restoring a network backup
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="newList">New relationship</param>
            /// <param name="existingList">Current relationship</param>
            /// <param name="adder">Method to add an element to the relationship</param>
            /// <param name="remover">Method to remove an element from the relationship</param>
            /// <param name="removeOtherParents">If the relationship is for a new child, remove any other parents it has</param>
            protected void UpdateHierarchicalRelationship<T>(List<Guid> newList, List<Guid> existingList, Func<Guid, T> adder, Func<Guid, T> remover, Action<Guid> removeOtherParents)
            {
                // Wraps the value-returning callbacks as actions, discarding their results, so one
                // diff routine serves both shapes of add and remove method.
                Action<Guid> localAdder = (g) => adder(g);
                Action<Guid> localRemover = (g) => remover(g);
                UpdateHierarchicalRelationship(newList, existingList, localAdder, localRemover, removeOtherParents);
            }
            /// <summary>
            /// Adds or removes a relationship to as need when restoring a network backup
            /// </summary>
            /// <param name="newList">New relationship</param>
            /// <param name="existingList">Current relationship</param>
            /// <param name="adder">Method to add an element to the relationship</param>
            /// <param name="remover">Method to remove an element from the relationship</param>
            /// <param name="removeOtherParents">If the relationship is for a new child, remove any other parents it has</param>
            protected void UpdateHierarchicalRelationship(List<Guid> newList, List<Guid> existingList, Action<Guid> adder, Action<Guid> remover, Action<Guid> removeOtherParents)
            {
                // List inequality here compares references, not contents, so the diff below runs
                // unless both arguments are the same list instance.
                if (newList != existingList)
                {
                    // Removals are computed and done before additions, and both sets are copied
                    // into new lists first, so callbacks that change existingList don't disturb
                    // the loops. Example: existing {A, B} and new {B, C} removes A, then detaches
                    // C from its other parents and adds C, while B is untouched.
                    List<Guid> toRemove = new List<Guid>(existingList.Except(newList));
                    foreach (Guid guid in toRemove)
                    {
                        s_logger.Debug?.Trace($"Removing {guid} from {EntityGuid}, name {Name}");
                        remover(guid);
                    }

                    List<Guid> toAdd = new List<Guid>(newList.Except(existingList));
                    foreach (Guid guid in toAdd)
                    {
                        // Runs before adder so the child is detached from any previous parent
                        // before it is attached here.
                        removeOtherParents(guid);
                        s_logger.Debug?.Trace($"Adding reference to child {guid}");
                        adder(guid);
                    }
                }
            }



            /// <summary>
            /// Updates a BO with the values in this config.
            /// The name of a server will not be changed
            /// </summary>
            /// <param name="entity"></param>
            public virtual void UpdateBO(IBOEntity entity, IWorkspace workspace, SerializableNetworkConfig config)
            {
                // cant change the name of a discovered server
                if (!(this is SerializableServer))
                {
                    entity.Name = Name;
                }
                // These fields are restored for every entity type; subclasses set their own fields
                // after calling this base version.
                entity.Description = Description;
                entity.CustomIcon = CustomIcon;
                entity.LogicalID = LogicalID;



                s_logger.Debug?.Trace($"Updated BO {entity.EntityGuid}: {entity.Name}");
            }

            /// <summary>
            /// Returns if an entity should be created
            /// Overridden in SerializableRoute, to check if both endpoints exist
            /// </summary>
            /// <param name="workspace"></param>
            /// <returns></returns>
            public virtual bool ShouldCreate(IWorkspace workspace)
            {
                // A federated entity listed in the backup is not created when it is absent from
                // the workspace.
                return !IsFederated;
            }
        }
        /// <summary>
        /// Network mirror: adds addressing, supported transports and the subnetwork list, and
        /// restores both subnetwork and child relationships on UpdateBO.
        /// </summary>
        private class SerializableNetwork : SerializableEntity
        {
            public List<Guid> Subnetworks { get; set; } = new List<Guid>();
            /// <summary>
            /// Stored as text through IPAddressConverter.
            /// </summary>
            public IPAddress IPv4AddressPrefix { get; set; }
            public IPAddress IPv4NetworkMask { get; set; }
            public IPAddress IPv6Prefix { get; set; }
            public int IPv6PrefixLength { get; set; }
            public NetworkTransports SupportedTransports { get; set; }

            public SerializableNetwork()
            {

            }

            public SerializableNetwork(IBONetwork network) : base(network)
            {
                Subnetworks = new List<Guid>(network.Subnetworks);
                IPv4AddressPrefix = network.IPv4AddressPrefix;
                IPv4NetworkMask = network.IPv4NetworkMask;
                IPv6Prefix = network.IPv6Prefix;
                IPv6PrefixLength = network.IPv6PrefixLength;
                SupportedTransports = network.SupportedTransports;
            }

            public override void UpdateBO(IBOEntity entity, IWorkspace workspace, SerializableNetworkConfig config)
            {
                // Base fields first; if the entity is not a network, only those are restored.
                base.UpdateBO(entity, workspace, config);
                IBONetwork ibonetwork = entity as IBONetwork;
                if (ibonetwork != null)
                {
                    ibonetwork.IPv4AddressPrefix = IPv4AddressPrefix;
                    ibonetwork.IPv4NetworkMask = IPv4NetworkMask;
                    ibonetwork.IPv6Prefix = IPv6Prefix;
                    ibonetwork.IPv6PrefixLength = IPv6PrefixLength;
                    ibonetwork.SupportedTransports = SupportedTransports;

                    // When a subnetwork becomes a child, it becomes a regular network. As such, remove any of its own subnets
                    Action<Guid> removeOtherParents = (g) => 
                    {
                        s_logger.Debug?.Trace($"In removeOtherParents, current entity {g}");
                        // A subnetwork is linked to its parent through a route, whose EndPoint1 is
                        // taken as the parent network; the subnetwork is removed from that parent
                        // before being attached here.
                        IBONetwork network = workspace.Proxy.EntityManager.GetEntity<IBONetwork>(g);
                        if (network != null && network.ParentRoute != Guid.Empty)
                        {
                            Guid parent = workspace.Proxy.EntityManager.GetEntity<IBORoute>(network.ParentRoute).EndPoint1;
                            IBONetwork parentBO = workspace.Proxy.EntityManager.GetEntity<IBONetwork>(parent);
                            s_logger.Debug?.Trace($"parent {parentBO.EntityGuid} removing subnet to {g}");
                            parentBO.RemoveSubNetwork(g);
                        }
                    };
                    // Subnetworks in the backup that don't exist in the workspace, such as
                    // federated ones that were not created, are skipped rather than added.
                    Action<Guid> subNetworkAdder = (g) =>
                    {
                        if (workspace.Proxy.EntityManager.EntityExist(g, true))
                        {
                            ibonetwork.AddSubNetwork(g, false);
                        }
                    };
                    // A federated subnetwork is detached only when the backup also lists it as a
                    // network; any other subnetwork missing from the backup's list is always
                    // detached.
                    Action<Guid> subNetworkRemover = (g) =>
                    {
                        IBONetwork network = workspace.Proxy.EntityManager.GetEntity<IBONetwork>(g);
                        if (network != null && network.IsFederated)
                        {
                            SerializableNetwork backupNetwork = config.Networks.Find((serializedNetwork) => serializedNetwork.EntityGuid == g);
                            if (backupNetwork != null)
                            {
                                ibonetwork.RemoveSubNetwork(g);
                            }
                        }
                        else
                        {
                            ibonetwork.RemoveSubNetwork(g);
                        }
                    };
                    // Subnetwork links are rebuilt before child links; removeOtherParents is then
                    // reassigned with the server version.
                    UpdateHierarchicalRelationship(Subnetworks, ibonetwork.Subnetworks, subNetworkAdder, subNetworkRemover, removeOtherParents);


                    // When a server being added as a child to a new network, remove any other network it was in
                    removeOtherParents = (g) =>
                    {
                        s_logger.Debug?.Trace($"In removeOtherParents, current entity {g}");
                        // Before a server is attached here, it is removed from every network that
                        // currently lists it as a child, so this network is its only parent at
                        // that point.
                        IBOServer server = workspace.Proxy.EntityManager.GetEntity<IBOServer>(g);
                        if (server != null && server.ParentNetworks.Count > 0)
                        {
                            foreach (Guid parentEntity in server.ParentNetworks)
                            {
                                IBOEntity entityForNetwork = workspace.Proxy.EntityManager.GetEntity<IBOEntity>(parentEntity);
                                s_logger.Debug?.Trace($"parent {entityForNetwork.EntityGuid} removing ref to {g}");
                                entityForNetwork.RemoveChild(g);
                            }
                        }
                    };
                    // A child that is a server is detached only when the backup also contains that
                    // server; children that are not servers are always detached. It returns true
                    // only to fit the Func overload of UpdateHierarchicalRelationship.
                    Func<Guid, bool> entityRemover = (g) =>
                    {
                        IBOServer server = workspace.Proxy.EntityManager.GetEntity<IBOServer>(g);
                        if (server != null)
                        {
                            SerializableServer ss = config.Servers.Find((serializedServer) => serializedServer.EntityGuid == g);
                            if (ss != null)
                            {
                                ibonetwork.RemoveChild(g);
                            }
                        }
                        else
                        {
                            ibonetwork.RemoveChild(g);
                        }
                        return true;
                    };
                    // entity.AddChild is passed as a method group; the generic overload wraps it
                    // and entityRemover into actions.
                    UpdateHierarchicalRelationship(Children, entity.Children, entity.AddChild, entityRemover, removeOtherParents);

                    s_logger.Debug?.Trace($"Updated network, name {Name}");
                }
            }
        }
        /// <summary>
        /// Server mirror: only the base fields are stored; a restore never creates servers, it only
        /// updates existing ones in UpdateServers.
        /// </summary>
        private class SerializableServer : SerializableEntity
        {
            public SerializableServer()
            {
            }

            public SerializableServer(IBOServer server) : base(server)
            {
            }

            public override void UpdateBO(IBOEntity entity, IWorkspace workspace, SerializableNetworkConfig config)
            {
                // Restores description, icon and logical ID; the base class skips the name for
                // servers.
                base.UpdateBO(entity, workspace, config);
                s_logger.Debug?.Trace($"Updated server");
            }
        }
        /// <summary>
        /// Route mirror: stores both endpoints, the private-address flags and transports; a route
        /// is recreated only when both endpoint entities exist.
        /// </summary>
        private class SerializableRoute : SerializableEntity
        {
            public Guid EndPoint1 { get; set; }
            public Guid EndPoint2 { get; set; }
            public bool UsePrivateAddressFrom1To2 { get; set; }
            public bool UsePrivateAddressFrom2To1 { get; set; }

            public NetworkTransports SupportedTransports { get; set; }

            public SerializableRoute()
            {

            }

            public SerializableRoute(IBORoute route) : base(route)
            {
                EndPoint1 = route.EndPoint1;
                EndPoint2 = route.EndPoint2;
                UsePrivateAddressFrom1To2 = route.UsePrivateAddressFrom1To2;
                UsePrivateAddressFrom2To1 = route.UsePrivateAddressFrom2To1;
                SupportedTransports = route.SupportedTransports;
            }

            public override void UpdateBO(IBOEntity entity, IWorkspace workspace, SerializableNetworkConfig config)
            {
                base.UpdateBO(entity, workspace, config);
                IBORoute ibroute = entity as IBORoute;
                if (ibroute != null)
                {
                    // Runs before the endpoints are overwritten and matches on this backup's
                    // endpoints, so other routes between the same pair are removed before this one
                    // is restored.
                    DeleteDefaultRoutes(entity, workspace);

                    ibroute.EndPoint1 = EndPoint1;
                    ibroute.EndPoint2 = EndPoint2;
                    ibroute.UsePrivateAddressFrom1To2 = UsePrivateAddressFrom1To2;
                    ibroute.UsePrivateAddressFrom2To1 = UsePrivateAddressFrom2To1;
                    ibroute.SupportedTransports = SupportedTransports;

                    s_logger.Debug?.Trace($"Updated route, Name: {ibroute.Name} Entity: {ibroute.EntityGuid} Endpoint 1: {ibroute.EndPoint1} Endpoint 2: {ibroute.EndPoint2}");
                }
            }

            private void DeleteDefaultRoutes(IBOEntity entity, IWorkspace workspace)
            {
                // Remove the default routes, sicne we're going to load the exact same
                IBONetwork endpoint1 = workspace.Proxy.EntityManager.GetEntity<IBONetwork>(EndPoint1);
                // Without the first endpoint network in the workspace there are no routes to
                // inspect.
                if (endpoint1 == null)
                {
                    return;
                }
                foreach (Guid g in endpoint1.Routes)
                {
                    IBORoute currentRoute = workspace.Proxy.EntityManager.GetEntity<IBORoute>(g);
                    // A route with the same ordered endpoints but a different Guid is removed; a
                    // route with EndPoint1 and EndPoint2 swapped does not match and is kept.
                    if (currentRoute.EndPoint1 == EndPoint1 && currentRoute.EndPoint2 == EndPoint2 && currentRoute.EntityGuid != EntityGuid)
                    {
                        workspace.Proxy.EntityManager.RemoveEntity(g);
                    }
                }
            }

            public override bool ShouldCreate(IWorkspace workspace)
            {
                // Requires the base check (not federated) and that both endpoint entities exist,
                // so a route is never created pointing at a missing network; LoadBackupAsync
                // creates networks first so that restored endpoints can pass this.
                return base.ShouldCreate(workspace) && workspace.Proxy.EntityManager.EntityExist(EndPoint1, true) && workspace.Proxy.EntityManager.EntityExist(EndPoint2, true);
            }
        }

        /// <summary>
        /// Lets System.Text.Json store an IPAddress as its textual form and parse it back.
        /// </summary>
        private class IPAddressConverter : JsonConverter<IPAddress>
        {
            public override IPAddress Read(
                ref Utf8JsonReader reader,
                Type typeToConvert,
                JsonSerializerOptions options)
            {
                // IPAddress.Parse throws FormatException on text that is not a valid IPv4 or IPv6
                // address, which fails the whole load.
                return IPAddress.Parse(reader.GetString());
            }

            public override void Write(
                Utf8JsonWriter writer,
                IPAddress value,
                JsonSerializerOptions options)
            {
                writer.WriteStringValue(value.ToString());
            }
        }
        #region Public Methods
        /// <summary>
        /// When false, saves and loads send no activity-trail entries.
        /// </summary>
        private bool m_makeActivityTrails = true;
        /// <summary>
        /// Shared by serialization and deserialization, so both sides use the IPAddress converter.
        /// </summary>
        private JsonSerializerOptions m_jsonOptions = new JsonSerializerOptions();
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workspace"></param>
        public NetworkBackupManager(IWorkspace workspace)
        {
            m_workspace = workspace;
            m_jsonOptions.Converters.Add(new IPAddressConverter());
            // Loads every network, server and route once up front; see PrefetchAll.
            PrefetchAll();
            // CreateDirectory does nothing if the folder already exists.
            System.IO.Directory.CreateDirectory(DefaultPath);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="makeActivityTrails"></param>
        public NetworkBackupManager(IWorkspace workspace, bool makeActivityTrails) : this(workspace)
        {
            // Runs after the main constructor, so the prefetch and folder creation still happen.
            m_makeActivityTrails = makeActivityTrails;
        }

        /// <summary>
        /// Returns an instance of this class
        /// </summary>
        /// <param name="workspace"></param>
        /// <returns></returns>
        public static NetworkBackupManager GetInstance(IWorkspace workspace)
        {
            // The workspace argument is used only on the first call; later calls return the
            // existing instance whatever workspace they pass, and that instance records activity
            // trails.
            if (s_instance == null)
            {
                s_instance = new NetworkBackupManager(workspace);
            }
            return s_instance;
        }

        /// <summary>
        /// Load from a backup file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public async Task<List<string>> LoadAutoBackupChanges(string filePath)
        {
            // Same privilege check as saving and restoring; the file is decrypted and parsed only
            // to return the change list recorded when it was written.
            EnforcePrivilege();
            SerializableNetworkConfig config = await LoadBackupFileAsync(filePath);
            return config.Changes;
        }

        /// <summary>
        /// Performs an automatic network backup and saves it
        /// </summary>
        /// <returns></returns>
        public async Task AutoBackUpAsync(string shortDescription, string change)
        {
            // Wraps the single change into a list for the overload below.
            List<string> changes = new List<string> { change };
            await AutoBackUpAsync(shortDescription, changes).ConfigureAwait(false);
        }

        /// <summary>
        /// Performs an automatic network backup and saves it
        /// </summary>
        /// <returns></returns>
        public async Task AutoBackUpAsync(string shortDescription, List<string> changes)
        {
            // Blocks synchronously until the shared lock is free; because the lock is not
            // reentrant, a caller already holding s_lock would wait here forever.
            s_lock.Wait();
            try
            {
                // The description becomes part of the file name, so it is sanitized first.
                shortDescription = shortDescription.SanitizeFileName(" ", true);
                await AutoBackUpAsyncInternal(shortDescription, true, changes).ConfigureAwait(false);
            }
            catch (Exception)
            {
                try
                {
                    // After any failure, one retry uses a generic base name and no prefix; a
                    // second failure is only logged, so callers never see an exception from an
                    // automatic backup.
                    await AutoBackUpAsyncInternal("Auto backup", false, changes).ConfigureAwait(false);
                }
                catch(Exception e)
                {
                    s_logger.TraceError($"Error while saving automatic backup {shortDescription}", e);
                }
            }
            finally
            {
                s_lock.Release();
            }
        }

        /// <summary>
        /// Performs an automatic network backup and saves it
        /// </summary>
        /// <returns></returns>
        private async Task AutoBackUpAsyncInternal(string baseFilename, bool usePrefix, List<string> changes)
        {
            DateTime now = DateTime.UtcNow;

            // Local time to the minute; the separator between hours and minutes is not an ASCII
            // colon, so the text can sit in a Windows file name, which cannot contain ':'.
            string dateTime = now.ToLocalTime().ToString("yyyy-MM-dd HH˸mm");
            string prefix = "";
            if(usePrefix)
            {
                // Localized prefix, sanitized like the description; it stays empty when usePrefix
                // is false.
                prefix = (TLanguage.GetString(18640)).SanitizeFileName(" ", true);
            }

            // Requests within 0.1 seconds of the previous automatic backup are dropped without
            // writing a file.
            if (now - s_timeLastAutosave > TimeSpan.FromSeconds(.1))
            {
                // Default name with sequence 01, shaped as prefix_description_datetime_01.netbak.
                string filePath = Path.Combine(DefaultPath, $"{prefix}_{baseFilename}_{dateTime}_01.netbak");

                // Find the existing backups of the same minute and use the next sequence number
                string searchPattern = prefix + "_" + baseFilename + "_" + dateTime + "*";
                
                // The search pattern matches every file of this prefix, description and minute.
                List<string> existingbackupFiles = System.IO.Directory.EnumerateFiles(DefaultPath, searchPattern, SearchOption.TopDirectoryOnly).ToList();
                if (existingbackupFiles.Any())
                {
                    // The zero-padded two-digit sequence makes string order match numeric order,
                    // so the last file holds the highest number. Example: with _01 and _02
                    // present, the two characters after the last underscore parse as 2 and the new
                    // file gets _03.
                    existingbackupFiles.Sort();
                    int lastBackupFileNumberIndex = existingbackupFiles.Last().LastIndexOf("_");
                    if (lastBackupFileNumberIndex != -1)
                    {
                        int lastBackupFileNumber = 1;
                        // If those characters don't parse, TryParse sets zero and the new file
                        // gets _01.
                        int.TryParse(existingbackupFiles.Last().Substring(lastBackupFileNumberIndex + 1, 2), out lastBackupFileNumber);
                        filePath = Path.Combine(DefaultPath, $"{prefix}_{baseFilename}_{dateTime}_{(lastBackupFileNumber + 1):D2}.netbak");
                    }
                }


                // filePath is already rooted in DefaultPath, so Path.Combine returns it unchanged.
                await SaveBackupAsync(Path.Combine(DefaultPath, filePath), changes).ConfigureAwait(false);

                // Only a save that returns resets the throttle and triggers pruning; a throw skips
                // both.
                s_timeLastAutosave = DateTime.UtcNow;

                DeleteExtraAutoBackups();
            }
        }


        /// <summary>
        /// Write the current network config to disk in the specified path
        /// </summary>
        /// <param name="filePath"></param>
        public async Task SaveBackupAsync(string filePath, List<string> changes)
        {       
            EnforcePrivilege();

            LogSaveAction(filePath);
            // The retention count is refreshed from the options on every save, and
            // DeleteExtraAutoBackups reads it right after automatic saves.
            m_backupsToKeep = (int)m_workspace.Options["UserInteraction"]["NetworkBackupsToKeep"];
            // The same masks as comparison and deletion decide which entities are saved.
            IEnumerable<IBONetwork> networkBOs = GetEntities<IBONetwork>(EntityType.Network, s_networkValidFlags);
            IEnumerable<IBOServer> serverBOs = GetEntities<IBOServer>(EntityType.Server, s_serverValidFlags);
            IEnumerable<IBORoute> routeBOs = GetEntities<IBORoute>(EntityType.Route, s_routeValidFlags);
            IBOSystemConfiguration sysconf = m_workspace.Proxy.EntityManager.GetEntity<IBOSystemConfiguration>(Guids.SystemConfiguration);
            Guid defaultNetwork = sysconf.DefaultNetwork;
            SerializableNetworkConfig network = new SerializableNetworkConfig(defaultNetwork, networkBOs, serverBOs, routeBOs, changes);

            byte[] toEncrypt = JsonSerializer.SerializeToUtf8Bytes(network, m_jsonOptions);
            // Encrypted with the current Windows user's data-protection key, so only that user can
            // decrypt the file; LoadBackupFileAsync reverses both steps.
            byte[] encrypted = ProtectedData.Protect(toEncrypt, null, DataProtectionScope.CurrentUser);

            s_logger.Info?.Trace("Writing snapshot to file " + filePath);

            // FileMode.Create replaces any existing file of the same name.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
            {
                await fileStream.WriteAsync(encrypted, 0, encrypted.Count()).ConfigureAwait(false);
                await fileStream.FlushAsync();
            }
        }

        /// <summary>
        /// Load from a backup file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public async Task<string> LoadBackupAsync(string filePath)
        {
          
            EnforcePrivilege();
            LogLoadAction(filePath);

            string actionLog = TLanguage.GetString(18165);
            string actionMessage = string.Format(TLanguage.GetString(18268), Path.GetFileName(filePath));
            // The automatic backup of the current state takes and releases s_lock itself and must
            // finish before WaitAsync below, since the one-slot lock would otherwise never be
            // granted. It swallows its own errors, so the restore goes ahead even if that backup
            // failed.
            await AutoBackUpAsync(actionLog, actionMessage);

            await s_lock.WaitAsync();
            try
            {
                // Refreshes the entity cache under the lock, before the file is read.
                PrefetchAll();
               
                SerializableNetworkConfig config = await LoadBackupFileAsync(filePath);

                // A backup from another system throws here; finally still releases the lock.
                config.ThrowIfForDifferentSystem(m_workspace);

                // All entity changes run in one work item and are committed together by UpdateDS
                // at its end.
                string networkLoadResult = await m_workspace.Proxy.EntityManager.DoWorkItemAsync(() =>
                {
                    PrefetchAll();
                    // Remove networks and routes that don't exist in the backup
                    DeleteEntitiesNotInConfig<IBONetwork>(config.Networks, EntityType.Network, s_networkValidFlags);
                    // Networks are handled before routes in both phases: deleting networks first
                    // moves their subnetworks and children to the default network, and creating
                    // networks first lets restored routes find both endpoints.
                    DeleteEntitiesNotInConfig<IBORoute>(config.Routes, EntityType.Route, s_routeValidFlags);

                    // Create and update the networks and routes to match the snapshot (relationships, parent entities, etc.)
                    CreateAndUpdateEntities<IBONetwork>(config.Networks, EntityType.Network, config);
                    CreateAndUpdateEntities<IBORoute>(config.Routes, EntityType.Route, config);

                    // Lastly, update the servers with all the information
                    string serverNotCreated = UpdateServers(config);

                    // Commits every change above; on failure the pending changes are rolled back
                    // and an error box is shown, yet the missing-server message is still returned.
                    bool success = m_workspace.Proxy.EntityManager.UpdateDS(out SystemError systemError);

                    if (!success)
                    {
                        m_workspace.Proxy.EntityManager.Rollback();
                        EmoMessageBox.Show(TLanguage.GetString(18175), systemError.ExceptionMessage, TLanguage.GetString(19), EmoMessageBoxImage.Error);                        
                    }

                    return serverNotCreated;
                
                });

                return networkLoadResult;
            }
            finally
            {
                s_lock.Release();
            }
        }

        /// <summary>
        /// Check wether the backup holds significantly more entities than the current system
        /// </summary>
        /// <param name="backupPath"></param>
        /// <returns></returns>
        public async Task<bool> BackupIsSignificantlyDifferent(string backupPath)
        {
            // Compares networks, servers and routes in that order and stops at the first
            // significant difference.
            SerializableNetworkConfig config = await LoadBackupFileAsync(backupPath);
            IEnumerable<IBONetwork> networkBOs = GetEntities<IBONetwork>(EntityType.Network, s_networkValidFlags);
            IEnumerable<IBOServer> serverBOs = GetEntities<IBOServer>(EntityType.Server, s_serverValidFlags);
            IEnumerable<IBORoute> routeBOs = GetEntities<IBORoute>(EntityType.Route, s_routeValidFlags);
            if ( SignificantlyDifferent(networkBOs, config.Networks) || SignificantlyDifferent(serverBOs, config.Servers) || SignificantlyDifferent(routeBOs, config.Routes))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The returned lists are discarded; the calls matter only for the entities they load.
        /// </summary>
        public void PrefetchAll()
        {
            // When restoring a backup or doing a backup many entities are queries
            // This can cause a lot of entities to be refreshed
            // Prefetching will download them all in a single packet no matter how many are there
            // That way every new query to get an entity can use and entry from the prefetch memory cache
            IEnumerable<IBONetwork> networkBOs = GetEntities<IBONetwork>(EntityType.Network, s_networkValidFlags);
            IEnumerable<IBOServer> serverBOs = GetEntities<IBOServer>(EntityType.Server, s_serverValidFlags);
            IEnumerable<IBORoute> routeBOs = GetEntities<IBORoute>(EntityType.Route, s_routeValidFlags);
        }

        /// <summary>
        /// Returns true if the current list and the backup list are significantly different
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="currentEntities"></param>
        /// <param name="backupEntities"></param>
        /// <returns></returns>
        private bool SignificantlyDifferent<T>(IEnumerable<T> currentEntities, IEnumerable<SerializableEntity> backupEntities) where T : class, IBOEntity
        {
            // A different entity count is enough. Otherwise each backed-up entity must exist
            // locally with the same children, and networks also with the same subnetworks.
            // Example: two local networks against three in the backup returns true without
            // fetching any entity.
            if(currentEntities.Count() != backupEntities.Count())
            {
                return true;
            }

            foreach(SerializableEntity serializableEntity in backupEntities)
            {
                T localEntity = m_workspace.Proxy.EntityManager.GetEntity<T>(serializableEntity.EntityGuid);
                if(localEntity == null)
                {
                    return true;
                }

                if(!ListsEqual(localEntity.Children, serializableEntity.Children))
                {
                    return true;
                }

                IBONetwork localNetwork = localEntity as IBONetwork;
                if(localNetwork != null)
                {
                    SerializableNetwork serializableNetwork = serializableEntity as SerializableNetwork;
                    if(serializableNetwork != null)
                    {
                        if (!ListsEqual(localNetwork.Subnetworks, serializableNetwork.Subnetworks))
                        {
                            return true;
                        }
                    }
                }
            }       
            return false;
        }
        
        /// <summary>
        /// Loads a backup file
        /// </summary>
        /// <param name="backupPath"></param>
        /// <returns></returns>
        private async Task<SerializableNetworkConfig> LoadBackupFileAsync(string backupPath)
        {
            using (FileStream sourceStream = new FileStream(backupPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true))
            {
                // The whole file is read into memory before decryption.
                byte[] encryptedBackup = new byte[sourceStream.Length];
                await sourceStream.ReadAsync(encryptedBackup, 0, encryptedBackup.Length).ConfigureAwait(false);
                await sourceStream.FlushAsync();
               

                // Decrypting a file protected for another Windows user throws a
                // CryptographicException, which reaches the caller.
                byte[] unencrypted = ProtectedData.Unprotect(encryptedBackup, null, DataProtectionScope.CurrentUser);
                SerializableNetworkConfig networkConfig = JsonSerializer.Deserialize<SerializableNetworkConfig>(unencrypted, m_jsonOptions);
                return networkConfig;
            }
        }

        /// <summary>
        /// Deletes the extra auto backups 
        /// </summary>
        private void DeleteExtraAutoBackups()
        {
            // Only files whose names match s_autobackupRegex are counted, ordered oldest first by
            // last write time.
            List<FileInfo> files = new DirectoryInfo(DefaultPath).GetFiles().Where(file => s_autobackupRegex.IsMatch(file.Name)).OrderBy(f => f.LastWriteTime).ToList();

            // Delete the extra backup files
            if (files.Count() > m_backupsToKeep)
            {
                // Deletes the oldest surplus. Example: 12 matching files with 10 to keep deletes
                // the 2 oldest; with 0 to keep, every matching file is deleted.
                int backupsToDelete = files.Count() - m_backupsToKeep;
                var iter = files.GetEnumerator();
                for (int bkCount = 0; bkCount < backupsToDelete; bkCount++)
                {
                    iter.MoveNext();
                    iter.Current.Delete();
                }
            };
        }
        /// <summary>
        /// Creates and updates entities based on serialized values
        /// </summary>
        /// <typeparam name="BOType"></typeparam>
        /// <param name="configEntities"></param>
        /// <param name="type"></param>
        /// <param name="config"></param>
        private void CreateAndUpdateEntities<BOType>(IEnumerable<SerializableEntity> configEntities, EntityType type, SerializableNetworkConfig config) where BOType : class, IBOEntity
        {
            //Get current entities
            EntityTypeQuery typeQuery = new EntityTypeQuery();
            typeQuery.QueryTypeData.Add(type);
            // Current Guids of the type are taken without the validity mask, so any existing
            // entity of the type blocks creation under the same Guid, even one GetEntities would
            // not return.
            HashSet<Guid> currentGuids = new HashSet<Guid>(m_workspace.Proxy.EntityManager.ExecuteEntityQuery(typeQuery).Results);


            //Create new entities (sets some basic attributes)
            IEnumerable<SerializableEntity> toCreate = configEntities.Where((g) => !currentGuids.Contains(g.EntityGuid));
            // New entities keep the backup's Guid, so the relationships stored in other entries
            // still resolve.
            foreach (SerializableEntity definition in toCreate)
            {
                // Only the name is set at creation; everything else comes from UpdateBO in the
                // second loop.
                if(definition.ShouldCreate(m_workspace))
                {
                    s_logger.Debug?.Trace($"Creating entity {definition.Name} {definition.EntityGuid}");
                    m_workspace.Proxy.EntityManager.CreateEntity<IBOEntity>(type, false, definition.Name, definition.EntityGuid);                    
                }
            }

            // Update entities
            foreach (SerializableEntity definition in configEntities)
            {
                // Every backup entry is updated, new or existing; entries that could not be
                // fetched, such as skipped creations, are passed over.
                BOType bo = m_workspace.Proxy.EntityManager.GetEntity<BOType>(definition.EntityGuid);
                if (bo != null)
                {
                    definition.UpdateBO(bo, m_workspace, config);
                }
            }
        }

        /// <summary>
        /// Updates all servers entities and returns the name of the servers for which the backup did not contain the entity.
        /// Several serializable entites contain relationship so as to create servers.
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        private string UpdateServers(SerializableNetworkConfig config)
        {
            // Servers are never created here; those absent from the workspace are collected and
            // reported.
            List<SerializableServer> serverNotCreated = new List<SerializableServer>();

            foreach(SerializableServer definition in config.Servers)
            {
                IBOServer server = m_workspace.Proxy.EntityManager.GetEntity<IBOServer>(definition.EntityGuid);
                if (server != null)
                {
                    definition.UpdateBO(server, m_workspace, config);
                }
                else
                {
                    serverNotCreated.Add(definition);
                }
            }

            if(serverNotCreated.Count() > 0)
            {
                // Each missing server appears as Name (Guid), joined with commas, inside a
                // localized message; an empty string means every server was found.
                string serversString = string.Join(",", serverNotCreated.Select((s) => $"{s.Name} ({s.EntityGuid})"));
                return string.Format(TLanguage.GetString(18168), serversString);
            }
            return string.Empty;
        }

       
        /// <summary>
        /// Delete all entities of a type (type maps to bo type) that are not in the backup definition
        /// </summary>
        /// <typeparam name="BOType"></typeparam>
        /// <param name="configEntities"></param>
        /// <param name="type"></param>
        private void DeleteEntitiesNotInConfig<BOType>(IEnumerable<SerializableEntity> configEntities, EntityType type, ValidFlags flags) where BOType : class, IBOEntity
        {
            s_logger.Debug?.Trace($"Deleting entites of type {typeof(BOType)}");
            IEnumerable<BOType> currentEntities = GetEntities<BOType>(type, flags);
            // Federated entities and Guid.Empty are never deleted; every other current entity
            // whose Guid is absent from the backup is. The query is lazy and is evaluated again by
            // each use below.
            IEnumerable<Guid> aboutToBeDeleted = currentEntities.Where(i => !i.IsFederated).Select(i => i.EntityGuid)
                                                    .Except(configEntities.Select(i => i.EntityGuid))
                                                    .Except(new List<Guid> { Guid.Empty });

            // Remove any subnetworks before deleting the entity to preserve the children
            RemoveSubnetsAndMoveUpChildren(aboutToBeDeleted);

            // Each Guid is removed only after its subnetworks and children were moved off it.
            foreach (Guid entityToDelete in aboutToBeDeleted)
            {
                s_logger.Debug?.Trace($"Removing entity {entityToDelete}");
                m_workspace.Proxy.EntityManager.RemoveEntity(entityToDelete);
            }
        }
        /// <summary>
        /// Remove any subnetworks from the network and moves any children to the default network
        /// </summary>
        /// <param name="aboutToBeDeleted"></param>
        private void RemoveSubnetsAndMoveUpChildren(IEnumerable<Guid> aboutToBeDeleted)
        {
            // The default network is fetched once and receives every subnetwork and child of the
            // networks about to be deleted.
            PrefetchAll();
            IBOSystemConfiguration sysconf = m_workspace.Proxy.EntityManager.GetEntity<IBOSystemConfiguration>(Guids.SystemConfiguration);
            IBONetwork defaultNetwork = m_workspace.Proxy.EntityManager.GetEntity<IBONetwork>(sysconf.DefaultNetwork);
            foreach (Guid guid in aboutToBeDeleted)
            {
                IBONetwork network = m_workspace.Proxy.EntityManager.GetEntity<IBONetwork>(guid);
                // Guids that don't resolve to a network are skipped.
                if (network != null)
                {
                    foreach (Guid subNetwork in network.Subnetworks)
                    {
                        network.RemoveSubNetwork(subNetwork);
                        defaultNetwork.AddSubNetwork(subNetwork, true);
                    }

                    // Children are copied to a new list first, so RemoveChild can change
                    // network.Children during the loop without breaking the enumeration.
                    foreach (Guid child in new List<Guid>(network.Children))
                    {
                        network.RemoveChild(child);
                        defaultNetwork.AddChild(child);
                    }
                }
            }
        }

        /// <summary>
        /// Log that a save was made to an audit trail if needed
        /// </summary>
        /// <param name="filePath"></param>
        private void LogSaveAction(string filePath)
        {
            // Both logging methods send nothing when activity trails are disabled.
            if (!m_makeActivityTrails)
            {
                return;
            }

            s_logger.Info?.Trace("Writing activity trail, for file " + filePath);
            // Builds the entry with the file path as its only description parameter and the
            // network-saved activity type, then sends it as an insert action.
            ActivityTrailInfo activityTrail = GetActivityTrailInfo(m_workspace.Proxy, filePath, 18193, KnownActivityTypes.NetworkSaved);
            InsertActivityTrailsAction action = new InsertActivityTrailsAction();
            action.InsertList.Add(activityTrail);
            m_workspace.Proxy.EventManager.SendAction(action);
        }

        /// <summary>
        /// Log that a load was made to an audit trail if needed
        /// </summary>
        /// <param name="filePath"></param>
        private void LogLoadAction(string filePath)
        {
            if (!m_makeActivityTrails)
            {
                return;
            }

            s_logger.Info?.Trace("Loading snapshot from file " + filePath);
            ActivityTrailInfo activityTrail = GetActivityTrailInfo(m_workspace.Proxy, filePath, 18194, KnownActivityTypes.NetworkLoaded);
            InsertActivityTrailsAction action = new InsertActivityTrailsAction();
            action.InsertList.Add(activityTrail);
            m_workspace.Proxy.EventManager.SendAction(action);
        }

        /// <summary>
        /// Returns null when there is no proxy. The initiator is the current user when both the
        /// application entity and the user are found; otherwise it is the application, with a
        /// localized fallback name and an empty Guid.
        /// </summary>
        private ActivityTrailInfo GetActivityTrailInfo(IDatastoreProxy m_proxy, string filePath, int message, Guid activityType)
        {
            if (m_proxy == null)
            {
                return null;
            }

            IBOApplication applicationBo = m_proxy.EntityManager.GetEntity<IBOApplication>(m_proxy.ApplicationGuid);
            IBOUser userBO = null;
            // The user is looked up only when the application entity exists.
            if (applicationBo != null)
            {
                userBO = m_proxy.EntityManager.GetEntity<IBOUser>(m_proxy.CurrentUserGuid);
            }

            List<Parameter> paramList = new List<Parameter> { new Parameter(filePath) };
            IDescriptionHelper helper = m_proxy.EventManager.BuildDescriptionHelper(paramList, message);

            // Build activity trail
            ActivityTrailInfo activityTrailInfo = new ActivityTrailInfo
            {
                InitiatorEntityName = userBO != null ? userBO.Name : TLanguage.GetString(103),
                InitiatorEntityId = userBO != null ? userBO.EntityGuid : Guid.Empty,
                InitiatorEntityType = userBO != null ? EntityType.User : EntityType.Application,
                InitiatorEntityVersion = string.Empty,
                Activity = activityType,
                Description = helper.Serialize(),
                ImpactedEntityType = EntityType.Network,
                ImpactedEntityVersion = string.Empty,
                Machine = applicationBo != null ? applicationBo.MachineName : string.Empty,
                ApplicationType = applicationBo != null ? applicationBo.AppType : ApplicationType.Unsupported,
                ApplicationVersion = applicationBo != null ? applicationBo.ApplicationVersion : string.Empty
            };

            return activityTrailInfo;
        }

        /// <summary>
        /// Returns an enumerable of bo entities for the given type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        private IEnumerable<T> GetEntities<T>(EntityType type, ValidFlags flags) where T : class, IBOEntity
        {
            // Page query filtered by entity type and validity mask; each resulting Guid is then
            // fetched on its own.
            EntityPageQuery query = new EntityPageQuery();
            query.EntityTypes.Add(type);
            query.ValidFlag = flags;
            List<Guid> networks = m_workspace.Proxy.EntityManager.ExecuteEntityQuery(query).Results;
            // Except drops the nulls from failed lookups and, being a set operation, also drops
            // duplicates; ToList fixes the result so later enumerations don't fetch again.
            return networks.Select(i => m_workspace.Proxy.EntityManager.GetEntity<T>(i)).Except(new List<T> { null }).ToList();
        }

        /// <summary>
        /// Check if the user has the privilege to change the network
        /// </summary>
        private void EnforcePrivilege()
        {
            // SaveBackupAsync, LoadBackupAsync and LoadAutoBackupChanges call this first; without
            // EditNetwork the exception from the security manager is thrown.
            if(!m_workspace.Privileges.HasPrivilege(Privilege.EditNetwork))
            {
                string message = "User does not have privilege to modify networks";
                throw Directory.Proxy.Privileges.SecurityManager.ThrowPrivilegeException(message);
            }
        }
        #endregion
    }
}
