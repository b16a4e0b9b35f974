// Stand-in for the host toolkit's items-control helpers.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Lantedor.Windows.Controls
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// Brings the item into view in the middle of the list's scroll viewer (as near as the scroll range allows);
        /// false when the item has no container yet (not generated) or the list has no scroll viewer.
        /// </summary>
        public static bool ScrollToCenterOfView(this ItemsControl itemsControl, object item)
        {
            if (itemsControl == null || item == null)
            {
                return false;
            }
            if (!(itemsControl.ItemContainerGenerator.ContainerFromItem(item) is FrameworkElement container))
            {
                return false;
            }
            ScrollViewer scrollViewer = FindScrollViewer(itemsControl);
            if (scrollViewer == null)
            {
                container.BringIntoView();
                return true;
            }
            Point position = container.TransformToAncestor(scrollViewer).Transform(new Point(0, 0));
            double offset = scrollViewer.VerticalOffset + position.Y - (scrollViewer.ViewportHeight - container.ActualHeight) / 2;
            scrollViewer.ScrollToVerticalOffset(offset < 0 ? 0 : offset);
            return true;
        }

        private static ScrollViewer FindScrollViewer(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is ScrollViewer scrollViewer)
                {
                    return scrollViewer;
                }
                ScrollViewer found = FindScrollViewer(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
