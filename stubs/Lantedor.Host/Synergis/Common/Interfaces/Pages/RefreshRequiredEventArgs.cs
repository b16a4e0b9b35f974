// Stand-in for the host's configuration page event arguments (IConfigurationPage events).
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    using System;

    /// <summary>
    /// Tells a configuration page's panes to refresh; says whether the selection and the filter are cleared too.
    /// </summary>
    public class RefreshRequiredEventArgs : EventArgs
    {
        public RefreshRequiredEventArgs()
            : this(false, false)
        {
        }

        public RefreshRequiredEventArgs(bool clearSelection, bool clearFilter)
        {
            ClearSelection = clearSelection;
            ClearFilter = clearFilter;
        }

        /// <summary>Gets whether the selection is cleared by the refresh.</summary>
        public bool ClearSelection { get; }

        /// <summary>Gets whether the filter is cleared by the refresh.</summary>
        public bool ClearFilter { get; }
    }
}
