// Stand-in for the Security Center SDK's Engine (Lantedor.Sdk.dll): the client session to a Directory.
// It logs on to the DirectoryData given to it (in process, or the file named by LANTEDOR_SDK_DIRECTORY)
// and serves that directory's entities to queries, GetEntity and the ActionManager. An engine made over a directory
// connection (media extensions) holds the connection it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Entities;

namespace Lantedor.Sdk
{
    public class Engine : IEngine
    {
        /// <param name="proxy">The directory connection to work over.</param>
        /// <param name="isSharedProxy">True when the connection belongs to the caller and outlives this engine.</param>
        public Engine(object proxy, bool isSharedProxy)
            : this()
        {
            Proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
            IsSharedProxy = isSharedProxy;
        }

        public object Proxy { get; private set; }

        public bool IsSharedProxy { get; }

        public bool IsDisposed { get; private set; }

        public Engine()
        {
            LoginManager = new LoginManager(this);
            ReportManager = new ReportManager(this);
            ActionManager = new ActionManager(this);
            ConfigurationData = new ConfigurationData(this);
        }

        /// <summary>Version of this SDK stand-in's assembly.</summary>
        public static string ProductVersion => typeof(Engine).Assembly.GetName().Version.ToString();

        public string ClientCertificate { get; set; }
        public LoginManager LoginManager { get; }
        public ReportManager ReportManager { get; }
        public ActionManager ActionManager { get; }
        public ConfigurationData ConfigurationData { get; }

        /// <summary>The directory this engine is logged on to; null while logged off.</summary>
        internal DirectoryData Directory { get; private set; }

        public event EventHandler<LogonStatusChangedEventArgs> LogonStatusChanged;
        public event EventHandler LoggedOn;
        public event EventHandler LoggedOff;
        public event EventHandler<EntitiesInvalidatedEventArgs> EntitiesInvalidated;
        public event EventHandler<EntitiesInvalidatedEventArgs> EntitiesAdded;
        public event EventHandler<EntitiesInvalidatedEventArgs> EntitiesRemoved;

        /// <summary>Tells the session's listeners that an entity changed in the directory.</summary>
        internal void OnEntityInvalidated(Entity entity) =>
            EntitiesInvalidated?.Invoke(this, new EntitiesInvalidatedEventArgs(new[] { new EntityUpdateInfo(entity.Guid, entity.EntityType) }));

        /// <summary>
        /// Logs on to the directory: Success when a directory is reachable and the credentials are
        /// those of one of its users (or it lists none); otherwise Failed or InvalidCredentials.
        /// </summary>
        public ConnectionStateCode LogOn(string server, string username, string password)
        {
            var directory = DirectoryData.Current ?? DirectoryData.FromSetting();
            ConnectionStateCode status;
            if (string.IsNullOrEmpty(server) || directory == null)
                status = ConnectionStateCode.Failed;
            else if (!directory.Accepts(username, password))
                status = ConnectionStateCode.InvalidCredentials;
            else
                status = ConnectionStateCode.Success;

            Directory = status == ConnectionStateCode.Success ? directory : null;
            LoginManager.ServerName = server;
            LogonStatusChanged?.Invoke(this, new LogonStatusChangedEventArgs(server, status));
            if (Directory != null)
                LoggedOn?.Invoke(this, EventArgs.Empty);
            return status;
        }

        public void LogOff()
        {
            if (Directory == null)
                return;
            Directory = null;
            LoggedOff?.Invoke(this, EventArgs.Empty);
        }

        public Entity GetEntity(Guid guid) => Directory?.Find(guid);

        public List<Entity> GetEntities(EntityType type) =>
            Directory == null ? new List<Entity>() : Directory.Entities.Where(e => e.EntityType == type).ToList();

        public void Dispose()
        {
            LogOff();
            if (IsDisposed)
                return;
            IsDisposed = true;
            if (!IsSharedProxy)
                (Proxy as IDisposable)?.Dispose();
            Proxy = null;
        }
    }
}
