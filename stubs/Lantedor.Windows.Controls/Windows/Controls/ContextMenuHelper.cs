// Stand-in for the host toolkit's context menu helpers.
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public static class ContextMenuHelper
    {
        /// <summary>
        /// Collapses the separators that separate nothing: those at the top or bottom of the visible items and those
        /// following another visible separator. With <paramref name="recursive"/> the sub-menus are done too.
        /// </summary>
        public static void HideUselessSeparators(ItemsControl menu, bool recursive = false)
        {
            if (menu != null)
            {
                HideUselessSeparators(menu.Items, recursive);
            }
        }

        /// <summary>
        /// As <see cref="HideUselessSeparators(ItemsControl, bool)"/>, for a list of menu entries not yet in a menu.
        /// </summary>
        public static void HideUselessSeparators(System.Collections.IList items, bool recursive = false)
        {
            if (items == null)
            {
                return;
            }
            Control previousVisible = null;
            foreach (Control item in items.OfType<Control>().ToList())
            {
                if (item is Separator separator)
                {
                    separator.Visibility = Visibility.Visible;
                    if (previousVisible == null || previousVisible is Separator)
                    {
                        separator.Visibility = Visibility.Collapsed;
                        continue;
                    }
                }
                else if (recursive && item is MenuItem subMenu)
                {
                    HideUselessSeparators(subMenu, true);
                }
                if (item.Visibility == Visibility.Visible)
                {
                    previousVisible = item;
                }
            }
            if (previousVisible is Separator last)
            {
                last.Visibility = Visibility.Collapsed;
            }
        }
    }
}
