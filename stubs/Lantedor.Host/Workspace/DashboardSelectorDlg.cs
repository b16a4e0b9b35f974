// Stand-in for the host workspace's dialog that picks a dashboard to open or creates a new one. No dashboard module
// runs here: the dialog only keeps its workspace and closes empty.
using System;
using System.Windows;

namespace Lantedor.Workspace
{
    public class DashboardSelectorDlg : Window, IDisposable
    {
        /// <summary>Whether the dialog only creates a dashboard (no existing one is offered).</summary>
        public bool CreationModeOnly { get; set; }

        /// <summary>The workspace the dialog works in; null before Initialize.</summary>
        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public void Dispose()
        {
            Workspace = null;
        }
    }
}
