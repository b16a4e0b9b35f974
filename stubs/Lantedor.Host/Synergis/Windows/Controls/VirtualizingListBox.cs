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
    }
}
