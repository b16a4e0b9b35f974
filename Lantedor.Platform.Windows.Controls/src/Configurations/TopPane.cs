using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// The top pane of the configuration page: the band above the entity browser and the tabs, tied to the page's workspace.
    /// </summary>
    public sealed class TopPane : UserControl, IDisposable
    {
        /// <summary>
        /// The workspace given to <see cref="Initialize"/>; null before and after Dispose.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// The page given to <see cref="Initialize"/>; null before and after Dispose.
        /// </summary>
        public IConfigurationPage Page { get; private set; }

        /// <summary>
        /// Ties the pane to the page and its workspace.
        /// </summary>
        public void Initialize(IWorkspace workspace, IConfigurationPage page)
        {
            Workspace = workspace;
            Page = page;
            DataContext = page;
        }

        /// <summary>
        /// Releases the page and workspace.
        /// </summary>
        public void Dispose()
        {
            DataContext = null;
            Page = null;
            Workspace = null;
        }
    }
}
