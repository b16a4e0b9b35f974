using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    /// <summary>
    /// The browser that owns the items of a remote file tree: the items ask it for the explorer of the server and
    /// for what the user picks (files or folders).
    /// </summary>
    public interface IRemoteFileBrowser
    {
        IFileSystemExplorer ExplorerService { get; }

        RemoteFileBrowser.BrowserSelectionType SelectionType { get; }
    }
}
