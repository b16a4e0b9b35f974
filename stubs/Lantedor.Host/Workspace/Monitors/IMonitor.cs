// Stand-in for the host workspace's Lantedor.Workspace.Monitors.IMonitor (one monitor, i.e. window, of the workspace).
using System;
using Lantedor.Workspace.SharedComponents;

namespace Lantedor.Workspace.Monitors
{
    public interface IMonitor
    {
        Guid UniqueId { get; }

        SharedComponentCollection SharedComponents { get; }

        System.Windows.Window Window { get; }

        /// <summary>The page shown on the monitor.</summary>
        Lantedor.Workspace.Pages.IPage ActivePage { get; set; }

        bool IsDefault { get; }

        /// <summary>Raised when the page shown on the monitor changes.</summary>
        event EventHandler<ActivePageChangedEventArgs> ActivePageChanged;

        /// <summary>The monitor's number as the user sees it.</summary>
        int LogicalId { get; }

        /// <summary>Raised when the monitor's window has been created.</summary>
        event EventHandler WindowCreated;

        /// <summary>Whether the monitor's content changed since it was saved.</summary>
        bool IsDirty { get; set; }
    
        /// <summary>The data context of the controls shown on the monitor.</summary>
        Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitorContext Context { get; }

        /// <summary>The pages open on the monitor.</summary>
        System.Collections.Generic.IList<object> Pages { get; }

        /// <summary>Whether the monitor is loading its pages (a saved workspace being restored).</summary>
        bool IsLoadingPages { get; }

        /// <summary>Whether the monitor's window is the active one.</summary>
        bool IsActive { get; }
    }
}
