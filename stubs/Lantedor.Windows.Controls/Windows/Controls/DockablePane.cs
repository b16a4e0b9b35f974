// Stand-in for Lantedor.Windows.Controls.DockablePane (host platform's dockable pane, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class DockablePane : System.Windows.Controls.ContentControl, System.IDisposable
    {
        public void Dispose()
        {
        }

        /// <summary>The content the pane docks (taken out by the host that shows it).</summary>
        public System.Windows.FrameworkElement DockContent { get; set; }

        public double DockMinSize { get; set; }

        public DockablePaneSide DockSide { get; set; }

        public bool IsDockContentVisible { get; set; }

        public event System.ComponentModel.CancelEventHandler Hiding;

        public event System.EventHandler Pinned;

        public event System.EventHandler Sliding;

        public event System.EventHandler SlidingCompleted;
    }
}
