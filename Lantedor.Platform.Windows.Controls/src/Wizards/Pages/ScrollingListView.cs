namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    using System.Collections.Specialized;
    using System.Windows.Controls;

    /// <summary>
    /// The derived type of ListView with some refactoring.
    /// The Scroll to be postioned properly
    /// </summary>
    public class ScrollingListView : ListView
    {
        /// <inheritdoc />
        /// <summary>
        ///  override base.Method for scrolling
        /// </summary>
        /// <param name="e"></param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // Scrolls to the last added item so the newest status line stays visible; removals and
            // resets do not scroll.
            if (e != null && e.NewItems != null)
            {
                int items = e.NewItems.Count;
                if (items > 0)
                {
                    this.ScrollIntoView(e.NewItems[items - 1]);
                }
            }

            // A null argument is not passed on to the base class.
            if (e != null)
            {
                base.OnItemsChanged(e);
            }
        }
    }
}
