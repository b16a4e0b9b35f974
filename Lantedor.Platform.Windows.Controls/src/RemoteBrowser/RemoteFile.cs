namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    /// <summary>
    /// A file of a remote folder: a leaf of the remote tree, shown in the folder's content with its size.
    /// </summary>
    public class RemoteFile : RemoteItem
    {
        /// <summary>
        /// Creates a new RemoteFile in the given folder; a file never has children.
        /// </summary>
        public RemoteFile(RemoteItem parent, IRemoteFileBrowser owner)
            : base(parent, owner, false)
        {
        }

        /// <summary>
        /// Gets or sets the size of the file, in bytes.
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// Files sort after folders (whose sorting names start with "0").
        /// </summary>
        protected override void SetSortingName()
        {
            SortingName = "1" + Name;
        }
    }
}
