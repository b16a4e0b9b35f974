namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    /// <summary>
    /// A remote explorer drive.
    /// </summary>
    public class RemoteDrive : RemoteFolder
    {
        /// <summary>
        /// Creates a new RemoteDrive.
        /// </summary>
        public RemoteDrive(RemoteItem parent, IRemoteFileBrowser owner)
            : base(parent, owner, true)
        {
            // Marks this folder as a drive for display; all browsing behaviour comes from
            // RemoteFolder.
            ItemType = "Drive";
        }
    }
}
