// Stand-in for Lantedor.Windows.Controls.SortableListView (host platform's list view with column sorting, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class SortableListView : System.Windows.Controls.ListView
    {
    }
}
