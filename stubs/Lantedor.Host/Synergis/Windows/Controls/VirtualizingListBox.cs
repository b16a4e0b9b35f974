// Stand-in for the host platform's list box over a virtualizing collection (items fetched a page at a time), disposable with its view.
using System;
using System.Windows.Controls;

namespace Lantedor.Synergis.Windows.Controls
{
    public class VirtualizingListBox : ListBox, IDisposable
    {
        /// <summary>Releases the list's items source.</summary>
        public virtual void Dispose()
        {
            ItemsSource = null;
        }

        /// <summary>Whether selection is kept by the virtual items rather than by the realized containers.</summary>
        public bool IsVirtualSelectionEnabled { get; set; }

        /// <summary>How many items the collection fetches at a time.</summary>
        public int PageSize { get; set; }

        /// <summary>Brings the item at <paramref name="index"/> into view; nothing when the index is outside the list.</summary>
        public void ScrollToIndex(int index)
        {
            if (index < 0 || index >= Items.Count)
                return;
            ScrollIntoView(Items[index]);
        }
    }
}
