// Stand-in for Lantedor.Windows.Controls.DragDropScrollViewer (host platform's scroll viewer that scrolls while something is dragged over its edges, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class DragDropScrollViewer : System.Windows.Controls.ScrollViewer
    {
    }
}
