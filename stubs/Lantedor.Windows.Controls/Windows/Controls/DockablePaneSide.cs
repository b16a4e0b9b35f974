// Stand-in for Lantedor.Windows.Controls.DockablePaneSide (host platform's side a dockable pane docks to, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public enum DockablePaneSide
    {
        Left,
        Right
    }
}
