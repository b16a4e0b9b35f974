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
