/*
 * Provides an attached bool property for TreeViewItem that scrolls an item into view whenever it
 * becomes selected. Setting it to true subscribes the item's Selected event, and setting it to
 * false unsubscribes. The property-changed callback runs only when the value actually changes, so
 * repeated assignments of true do not add duplicate handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.FolderBrowser
{
    public static class TreeViewItemBehavior
    {
        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached(
                "IsBroughtIntoViewWhenSelected",
                typeof(bool),
                typeof(TreeViewItemBehavior),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));


        private static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            // On any element other than TreeViewItem, the property is stored but has no effect.
            TreeViewItem item = depObj as TreeViewItem;
            if (item == null)
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
                item.Selected += OnTreeViewItemSelected;
            else
                item.Selected -= OnTreeViewItemSelected;
        }

        private static void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            // Only react to the Selected event raised by the TreeViewItem
            // whose IsSelected property was modified.  Ignore all ancestors
            // who are merely reporting that a descendant's Selected fired.
            if (!Equals(sender, e.OriginalSource))
                return;

            // The cast cannot fail for a sender that passed the check above, since the handler is
            // only attached to TreeViewItems.
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            item?.BringIntoView();
        }

        /// <summary>
        /// Conventional accessors, so XAML can set the attached property on TreeViewItem, usually
        /// from an item style.
        /// </summary>
        public static bool GetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem)
        {
            return (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem, bool value)
        {
            treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }
    }
}
