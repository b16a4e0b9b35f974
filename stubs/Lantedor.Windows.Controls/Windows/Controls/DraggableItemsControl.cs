// Stand-in for Lantedor.Windows.Controls.DraggableItemsControl (host platform's items control whose items can be dragged, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class DraggableItemsControl : System.Windows.Controls.ItemsControl
    {
    }
}
