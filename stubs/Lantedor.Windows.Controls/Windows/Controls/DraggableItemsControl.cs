// Stand-in for Lantedor.Windows.Controls.DraggableItemsControl (host platform's items control whose items can be dragged, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class DraggableItemsControl : System.Windows.Controls.ItemsControl
    {
        /// <summary>The type of the items that may be dragged from here.</summary>
        public System.Type DragItemType { get; private set; }

        public void Initialize(System.Type dragItemType)
        {
            DragItemType = dragItemType;
        }
    }
}
