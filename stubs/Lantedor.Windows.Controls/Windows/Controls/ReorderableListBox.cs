// Stand-in for Lantedor.Windows.Controls.ReorderableListBox (host platform's list box whose items are reordered by dragging, assembly Lantedor.Windows.Controls).
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class ReorderableListBox : ListBox
    {
        public static readonly RoutedEvent ItemInsertedEvent = EventManager.RegisterRoutedEvent(nameof(ItemInserted), RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(ReorderableListBox));

        public static readonly RoutedEvent ItemRemovedDropNotHandledEvent = EventManager.RegisterRoutedEvent(nameof(ItemRemovedDropNotHandled), RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(ReorderableListBox));

        public static readonly RoutedEvent ItemsReorderedEvent = EventManager.RegisterRoutedEvent(nameof(ItemsReordered), RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(ReorderableListBox));

        /// <summary>The item being dragged, while a drag is on.</summary>
        public object DragItem { get; protected set; }

        /// <summary>The index the dragged item had, or -1.</summary>
        public int DragOriginalItemIndex { get; protected set; } = -1;

        /// <summary>The index the dragged item is dropped at, or -1.</summary>
        public int DragTargetItemIndex { get; protected set; } = -1;

        /// <summary>The type of the items that may be dropped here.</summary>
        public System.Type DragItemType { get; private set; }

        public void Initialize(System.Type dragItemType)
        {
            DragItemType = dragItemType;
        }

        public event RoutedEventHandler ItemInserted
        {
            add => AddHandler(ItemInsertedEvent, value);
            remove => RemoveHandler(ItemInsertedEvent, value);
        }

        public event RoutedEventHandler ItemRemovedDropNotHandled
        {
            add => AddHandler(ItemRemovedDropNotHandledEvent, value);
            remove => RemoveHandler(ItemRemovedDropNotHandledEvent, value);
        }

        public event RoutedEventHandler ItemsReordered
        {
            add => AddHandler(ItemsReorderedEvent, value);
            remove => RemoveHandler(ItemsReorderedEvent, value);
        }
    }
}
