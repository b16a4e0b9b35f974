// The base of the VertX drivers' configuration managers: holds the configuration files of one unit and
// what generating them needs (the unit's API, its driver, the datastore and the data model).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public abstract partial class ConfigurationManagerBase
    {
        protected ConfigurationManagerBase(IVertXCardBuilder cardBuilder, VertXApiBase vertXManager, ExtensionBase extension,
            IDatastoreProxy proxy, IAccessControlDataModel dataModel)
        {
            CardBuilder = cardBuilder;
            VertXManager = vertXManager;
            Extension = extension;
            Proxy = proxy;
            DataModel = dataModel;
            m_oExtension = extension;
            m_vertxCardBuilder = cardBuilder;
            FileLocationManager = new CfgFile(this);
            AccessGroupConfig = new AccessGroups(this);
            CommCfgConfig = new CommCfg(this);
            CommHostsConfig = new CommHosts(this);
            DoorGroupConfig = new DoorGroups(this);
            ElevatorConfig = new Elevator(this);
            ReadersConfig = new Readers(this);
            ScheduleConfig = new Schedules(this);
            InternalIdConfig = new InternalID(this);
            m_oInterfaceBoards = new InterfaceBoards(this);
            IOLinkerConfig = new IOLinker(this);
            OwnerAccessManager = new OwnerAccessManager(this);
            NetConfig = new NetConfig(this);
            KeyPadFileConfig = new KeyPadFile(this);
        }

        protected readonly ExtensionBase m_oExtension;
        protected readonly IVertXCardBuilder m_vertxCardBuilder;
        protected FileCacheBase m_fileCache;
        protected DatabaseConfigBase m_oDataBase;
        protected InterfaceBoards m_oInterfaceBoards;
        protected DiscoverInterfaces m_oDiscoveredInterfaces;
        protected BoardType m_eBoardType = BoardType.Unknown;
        private InMemoryModel m_inMemoryStore;

        /// <summary>Taken while the IO linker rules are changed, so two changes never interleave.</summary>
        public readonly object IOLinkerModificationLock = new object();

        /// <summary>The unit's MAC address (the unit's folders are named after it).</summary>
        public string MacAddress { get; set; }

        /// <summary>The MAC address without separators.</summary>
        public string ShortMac => (MacAddress ?? string.Empty).Replace(":", string.Empty).Replace("-", string.Empty);

        /// <summary>The unit's own working folder: its file cache, built card databases and persisted state.</summary>
        public string TempFolder
        {
            get
            {
                string folder = Path.Combine(Path.GetTempPath(), "VertX", string.IsNullOrEmpty(ShortMac) ? "unknown" : ShortMac);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public string PersistedTasksToRestartFilename => Path.Combine(TempFolder, "TasksToRestart.xml");

        public string SyncInProgressFilename => Path.Combine(TempFolder, "SyncInProgress");

        public FileCacheBase FileCache => m_fileCache;

        /// <summary>Where each configuration file of the unit lives, as the unit's own list says.</summary>
        public CfgFile FileLocationManager { get; }
        public CfgFile CfgFileConfig => FileLocationManager;
        public AccessGroups AccessGroupConfig { get; }
        public CommCfg CommCfgConfig { get; }
        public CommHosts CommHostsConfig { get; }
        public DoorGroups DoorGroupConfig { get; }
        public Elevator ElevatorConfig { get; }
        public Readers ReadersConfig { get; }
        public Schedules ScheduleConfig { get; }
        public InternalID InternalIdConfig { get; }
        public InterfaceBoards InterfaceBoardConfig => m_oInterfaceBoards;
        public IOLinker IOLinkerConfig { get; }
        public OwnerAccessManager OwnerAccessManager { get; }
        public NetConfig NetConfig { get; }
        public KeyPadFile KeyPadFileConfig { get; }

        /// <summary>The unit's card database, built by each driver's own compiler.</summary>
        public DatabaseConfigBase DatabaseConfig => m_oDataBase;

        /// <summary>The access groups and credential ids the last synchronisation left, for just-in-time credential changes.</summary>
        public JitInsertionData JitInsertionData { get; set; }

        public ExpansionType ExpansionType => GetExpansionType();

        /// <summary>The interface boards the last discovery found on the unit's bus.</summary>
        public DiscoverInterfaces DiscoveredInterfaces
        {
            get => m_oDiscoveredInterfaces;
            set => m_oDiscoveredInterfaces = value;
        }

        /// <summary>The kind of controller, as its gateway information said.</summary>
        public BoardType ControllerType
        {
            get => m_eBoardType;
            set => m_eBoardType = value;
        }

        /// <summary>The unit's firmware version as its InternalID file gives it (APPVERS); 0.0.0.0 until it is read.</summary>
        public string FirmwareVersion => InternalIdConfig.AppVersion;

        public Version GetFirmwareVersion() => Version.TryParse(FirmwareVersion, out Version version) ? version : null;

        /// <summary>Set while door unlock schedules were changed and the IO linker must still take them.</summary>
        public bool AutoUnlockFinalizationNeeded { get; set; }

        /// <summary>The model of the unit's logical values, schedules and timers, kept between runs in the unit's folder.</summary>
        public InMemoryModel InMemoryStore
        {
            get
            {
                if (m_inMemoryStore == null && Extension?.UnitGuid != null)
                    m_inMemoryStore = InMemoryModel.Load(MacAddress, Proxy, Extension.UnitGuid.Value, FileLocationManager);
                return m_inMemoryStore;
            }
        }

        /// <summary>The local copy of a unit file, from the cache when it holds one; null when it can't be had.</summary>
        public string GetFile(string remoteFolder, string fileName) => m_fileCache.GetCachedFile(remoteFolder, fileName);

        /// <summary>The local copy of a unit file, fetched from the unit again; null when it can't be had.</summary>
        public string GetFileBypassingCache(string remoteFolder, string fileName, bool swallowIOErrors = true)
        {
            try
            {
                return m_fileCache.FetchFile(remoteFolder, fileName);
            }
            catch (IOException) when (swallowIOErrors)
            {
                return null;
            }
        }

        /// <summary>As GetFileBypassingCache; with swallowIOErrors false, a local file error reaches the caller.</summary>
        public async Task<string> GetFileBypassingCacheAsync(string remoteFolder, string fileName, CancellationToken token, bool swallowIOErrors = true)
        {
            try
            {
                return await m_fileCache.FetchFileAsync(remoteFolder, fileName, token).ConfigureAwait(false);
            }
            catch (IOException) when (swallowIOErrors)
            {
                return null;
            }
        }

        /// <summary>Writes a unit file when its content changed; uploaded says whether it was sent.</summary>
        public bool SetFile(string remoteFolder, string fileName, string content, out bool uploaded) =>
            m_fileCache.StoreFile(remoteFolder, fileName, content, false, out uploaded);

        public Task<Tuple<bool, bool>> SetFileAsync(string remoteFolder, string fileName, string content, CancellationToken token) =>
            m_fileCache.StoreFileAsync(remoteFolder, fileName, content, token);

        public bool SetFileBypassingCache(string remoteFolder, string fileName, string content) =>
            m_fileCache.StoreFile(remoteFolder, fileName, content, true, out _);

        /// <summary>Forgets the cached files of the unit with that MAC address (this manager's unit).</summary>
        public void ClearCache(string macAddress)
        {
            if (string.IsNullOrEmpty(MacAddress) || string.Equals(macAddress, MacAddress, StringComparison.OrdinalIgnoreCase))
                m_fileCache?.Clear();
        }

        protected void FileCache_Trace(string message) => OnTrace(message);

        public IVertXCardBuilder CardBuilder { get; }
        public VertXApiBase VertXManager { get; }
        public ExtensionBase Extension { get; }
        public IDatastoreProxy Proxy { get; set; }
        public IAccessControlDataModel DataModel { get; }

        public abstract ExpansionType GetExpansionType();

        /// <summary>Reconciles the unit's interface boards file with the boards found (by default: nothing to do).</summary>
        public virtual void DiscoverHidInterfaces(HashSet<GatewayTask> tasksToBeRestarted)
        {
        }

        public abstract void OnTrace(string sMessage);

        public virtual void OnSyncStart()
        {
        }

        public virtual void OnSyncStop()
        {
        }
    }
}
