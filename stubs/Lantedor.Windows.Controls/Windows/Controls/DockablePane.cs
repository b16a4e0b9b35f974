// Stand-in for Lantedor.Windows.Controls.DockablePane (host platform's dockable pane, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class DockablePane : System.Windows.Controls.ContentControl, System.IDisposable
    {
        public void Dispose()
        {
        }
    }
}
