// Stand-in for the host workspace application object: it keeps the services, modules, tasks, monitors and shared components that plug-ins register.
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.Services;
using Lantedor.Workspace.SharedComponents;
using Lantedor.Workspace.Tasks;

namespace Lantedor.Workspace
{
    public class HostWorkspace : Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace, IApplicationAware
    {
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
