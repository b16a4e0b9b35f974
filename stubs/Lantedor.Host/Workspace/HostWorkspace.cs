// Stand-in for the host workspace application object: it keeps the services, modules, tasks, monitors and shared components that plug-ins register.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.Services;
using Lantedor.Workspace.SharedComponents;
using Lantedor.Workspace.Tasks;

namespace Lantedor.Workspace
{
    public class HostWorkspace : Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace, IApplicationAware
    {
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(HostWorkspace));

        private readonly TaskExtensionRoot m_taskExtensions = new TaskExtensionRoot();

        public HostWorkspace(ApplicationType applicationType, IDatastoreProxy proxy = null)
        {
            ApplicationType = applicationType;
            Proxy = proxy;
            m_taskExtensions.Initialize(this);
        }

        public ServiceCollection Services { get; } = new ServiceCollection();

        public bool IsInitialized { get; private set; }

        public event EventHandler<InitializedEventArgs> Initialized;

        public IDatastoreProxy Proxy { get; set; }

        public PrivilegeCollection Privileges { get; } = new PrivilegeCollection();

        public ApplicationType ApplicationType { get; }

        public bool IsConnected { get; set; }

        public ModuleCollection Modules { get; } = new ModuleCollection();

        public ITaskExtension TaskExtensions => m_taskExtensions;

        public MonitorCollection Monitors { get; } = new MonitorCollection();

        /// <summary>The monitor with the focus: the one made active, else the first one.</summary>
        public IMonitor ActiveMonitor { get => m_activeMonitor ?? System.Linq.Enumerable.FirstOrDefault(Monitors); set => m_activeMonitor = value; }

        private IMonitor m_activeMonitor;

        public SharedComponentCollection SharedComponents { get; } = new SharedComponentCollection();

        public Lantedor.Workspace.Commands.ICommandManager CommandManager { get; } = new Lantedor.Workspace.Commands.CommandManager();

        public Lantedor.Workspace.Options.OptionsCollection Options { get; } = new Lantedor.Workspace.Options.OptionsCollection();

        public bool IsMultipleMonitor
        {
            get => m_isMultipleMonitor;
            set
            {
                if (m_isMultipleMonitor == value) return;
                m_isMultipleMonitor = value;
                IsMultipleMonitorPropertyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool m_isMultipleMonitor;

        public event EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOffEventArgs> Disconnected;

        public ComponentCollection Components { get; } = new ComponentCollection();

        /// <summary>The monitor marked default, else the first one.</summary>
        public IMonitor DefaultMonitor => System.Linq.Enumerable.FirstOrDefault(Monitors, m => m.IsDefault) ?? ActiveMonitor;

        public event EventHandler IsMultipleMonitorPropertyChanged;

        /// <summary>
        /// The host's start: registers its own services, creates the general services and the modules that the plug-in assemblies of the application's
        /// folder declare, initializes and loads the modules, then ends the start (<see cref="Initialize"/>). Each logon and
        /// logoff of the proxy loads the modules again, so that what needs a logged-on user comes and goes with it.
        /// </summary>
        public void LoadPlugins()
        {
            var types = PluginTypes(AppDomain.CurrentDomain.BaseDirectory, t => t.IsDefined(typeof(GeneralServiceAttribute), false) || ModuleBase.Is(t, typeof(ModuleBase)));
            var services = types.Where(t => t.IsDefined(typeof(GeneralServiceAttribute), false)).ToList();
            // The workspace's own services come first; the tile content builder service is 033's general service.
            var own = new object[]
            {
                new ActionService(), new AreaContentService(), new AreaWidgetService(), new ContextualActionsService(), new DeviceStatusService(), new EntityBrowserService(),
                new EventService(), new InputDetectionService(), new SearchService(), new SystemStatusService(), new UnitEnrollmentService(), new WidgetService(),
            };
            foreach (var service in own.Concat(services.OrderBy(t => t.GetCustomAttribute<GeneralServiceAttribute>().Order).Select(Create)))
            {
                if (service != null)
                {
                    Services.Register(service);
                    (service as IWorkspaceExtension)?.Initialize(this);
                }
            }
            foreach (var type in types.Except(services))
            {
                if (Create(type) is ModuleBase module)
                {
                    Modules.Add(module);
                    module.Initialize(this);
                }
            }
            Modules.Load();
            if (Proxy != null)
            {
                Proxy.LoggedOn += (sender, e) => ReloadModules();
                Proxy.LoggedOff += (sender, e) => ReloadModules();
            }
            Initialize();
        }

        private void ReloadModules()
        {
            foreach (var module in Modules)
            {
                module.Load();
            }
        }

        /// <summary>The concrete classes of the folder's assemblies that match; an assembly or type that does not load is passed over.</summary>
        private static IList<Type> PluginTypes(string folder, Func<Type, bool> match)
        {
            var types = new List<Type>();
            foreach (var file in System.IO.Directory.GetFiles(folder, "*.dll"))
            {
                Type[] assemblyTypes;
                try
                {
                    assemblyTypes = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    assemblyTypes = e.Types.Where(t => t != null).ToArray();
                }
                catch (Exception e) when (e is BadImageFormatException || e is FileLoadException || e is FileNotFoundException)
                {
                    continue;
                }
                types.AddRange(assemblyTypes.Where(t => ModuleBase.Matches(t, match)));
            }
            return types;
        }

        private static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type);
            }
            catch (Exception e)
            {
                s_logger.TraceError(e, "The workspace could not create {0}", type);
                return null;
            }
        }

        /// <summary>Ends the workspace's start: marks it initialized and raises Initialized once.</summary>
        public void Initialize()
        {
            if (IsInitialized)
            {
                return;
            }
            IsInitialized = true;
            Initialized?.Invoke(this, new InitializedEventArgs());
        }
    
        /// <summary>Offline access is not offered by this stand-in: false.</summary>
        public bool IsOfflineMode => false;

        public event EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs> Connected;

        /// <summary>A monitor with a window can show a page full screen.</summary>
        public bool IsFullscreenSupported(IMonitor monitor) => monitor?.Window != null;
    }
}
