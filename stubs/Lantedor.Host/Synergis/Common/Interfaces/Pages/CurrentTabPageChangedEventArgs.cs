// Stand-in for the host's configuration page event arguments (IConfigurationPage events).
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    using System;

    /// <summary>
    /// Raised when a configuration page shows another tab page.
    /// </summary>
    public class CurrentTabPageChangedEventArgs : EventArgs
    {
        public CurrentTabPageChangedEventArgs(object oldPage, object newPage)
        {
            OldPage = oldPage;
            NewPage = newPage;
        }

        /// <summary>Gets the tab page shown before.</summary>
        public object OldPage { get; }

        /// <summary>Gets the tab page shown now.</summary>
        public object NewPage { get; }
    }
}
