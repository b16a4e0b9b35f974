// Stand-in for the host workspace application (Lantedor.Workspace.IWorkspace), as controls are handed it.
using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Workspace
{
    public interface IWorkspace
    {
        /// <summary>The workspace's services, looked up by their interface.</summary>
        ServiceCollection Services { get; }

        bool IsInitialized { get; }

        /// <summary>The monitor (window) the user works in.</summary>
        Lantedor.Workspace.Monitors.IMonitor ActiveMonitor { get; set; }

        event EventHandler<InitializedEventArgs> Initialized;

        Lantedor.Epsilon.Common.Interfaces.Workspace.PrivilegeCollection Privileges { get; }

        /// <summary>Whether the workspace is connected to a directory.</summary>
        bool IsConnected { get; }

        Lantedor.Workspace.Options.OptionsCollection Options { get; }

        /// <summary>The root of the task tree (home page tasks and their categories).</summary>
        Lantedor.Workspace.Tasks.ITaskExtension TaskExtensions { get; }

        /// <summary>The proxy of the directory the workspace is connected to.</summary>
        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy { get; }
    
        /// <summary>The plug-in modules loaded.</summary>
        Lantedor.Workspace.Modules.ModuleCollection Modules { get; }

        /// <summary>The components plug-ins registered, by kind.</summary>
        Lantedor.Workspace.ComponentCollection Components { get; }

        /// <summary>Whether the workspace runs without its directory (offline access).</summary>
        bool IsOfflineMode { get; }

        /// <summary>Raised once the workspace has logged on to a directory.</summary>
        event EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs> Connected;

        /// <summary>The main monitor (window) of the workspace.</summary>
        Lantedor.Workspace.Monitors.IMonitor DefaultMonitor { get; }
    }
}
