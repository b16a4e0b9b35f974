namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    /// <summary>
    /// List the things you can browse for with the remote explorer.
    /// </summary>
    public class FileTypeItem
    {
        /// <summary>
        /// Gets the Name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the Value.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Creates a new FileTypeItem.
        /// </summary>
        public FileTypeItem(string name, string value)
        {
            // Name is the text shown in the filter box; Value is the pattern, such as "*.txt",
            // applied to the folder.
            Name = name;
            Value = value;
        }
    }
}
