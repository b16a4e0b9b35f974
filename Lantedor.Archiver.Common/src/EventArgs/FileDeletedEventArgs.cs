using System;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Arguments for the FileDeleted callback.
    /// <para>Contains the file path info.</para>
    /// </summary>
    public class FileDeletedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The full path of the deleted file.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filePath">The file's full path.</param>
        public FileDeletedEventArgs(string filePath)
        {
            // Path is set once; the private setter keeps it fixed after construction.
            this.Path = filePath;
        }

        /// <summary>
        /// Returns a user-friendly description of the object's state.
        /// </summary>
        /// <returns>A string of the form: Path='C:\...'.</returns>
        public override string ToString()
        {
            // A null path prints as Path='' since string concatenation treats null as empty.
            return "{ " + nameof(Path) + "='" + Path + "' }";
        }
    }
}
