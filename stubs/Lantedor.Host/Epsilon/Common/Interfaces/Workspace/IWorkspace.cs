// Stand-in for the host platform's Epsilon workspace contract (the workspace as plug-ins see it).
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.SharedComponents;
using Lantedor.Workspace.Tasks;
using Lantedor.Workspace.Services;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public interface IWorkspace : Lantedor.Workspace.IWorkspace
    {
        IDatastoreProxy Proxy { get; }
        PrivilegeCollection Privileges { get; }

        Lantedor.Synergis.Common.Enumerations.ApplicationType ApplicationType { get; }

        /// <summary>The services registered with the workspace.</summary>
        Lantedor.Workspace.Services.ServiceCollection Services { get; }

        Lantedor.Workspace.Commands.ICommandManager CommandManager { get; }

        /// <summary>Whether the workspace spreads over every monitor (full screen on each).</summary>
        bool IsMultipleMonitor { get; set; }

        Lantedor.Workspace.Options.OptionsCollection Options { get; }

        /// <summary>Whether the workspace is connected to a directory.</summary>
        bool IsConnected { get; }

        event System.EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOffEventArgs> Disconnected;
        ModuleCollection Modules { get; }

        /// <summary>The root of the task tree (home page tasks and their categories).</summary>
        ITaskExtension TaskExtensions { get; }

        MonitorCollection Monitors { get; }

        SharedComponentCollection SharedComponents { get; }

        /// <summary>The components plug-ins registered, by kind.</summary>
        Lantedor.Workspace.ComponentCollection Components { get; }

        /// <summary>The default monitor (the main window's).</summary>
        IMonitor DefaultMonitor { get; }

        event System.EventHandler IsMultipleMonitorPropertyChanged;

        /// <summary>Whether the monitor can show a page full screen.</summary>
        bool IsFullscreenSupported(Lantedor.Workspace.Monitors.IMonitor monitor);
    }
}
