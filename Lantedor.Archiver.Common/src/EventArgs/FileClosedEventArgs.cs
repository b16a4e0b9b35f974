using System;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Arguments for the FileClosed callback.
    /// <para>Contains the file information after it has been closed.</para>
    /// </summary>
    public class FileClosedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The file number.
        /// </summary>
        public int FileNo { get; set; }

        /// <summary>
        /// The full path of the closed file.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The file's source. Corresponds to the destination (see TargetNo).
        /// </summary>
        public int SourceNo { get; set; }

        /// <summary>
        /// The collection of data the file is part of.
        /// </summary>
        public Guid CollectionId { get; set; }

        /// <summary>
        /// Builds a FileClosedEventArgs to send to the Archiver to notify that a file has been backed-up.
        /// </summary>
        /// <param name="fileNo">The File ordinal on the disk.</param>
        /// <param name="sourceNo">Defines the source of video frames as they are written in the file.</param>
        /// <param name="path">The FilePath.</param>
        /// <param name="collectionId">The identifier of the collection of data the file is part of.</param>
        public FileClosedEventArgs(int fileNo, int sourceNo, string path, Guid collectionId)
        {
            // Example ToString output for fileNo 3, sourceNo 1: { FileNo='3'; Path='...';
            // SourceNo='1'; CollectionId='...' }.
            this.FileNo = fileNo;
            this.SourceNo = sourceNo;
            this.Path = path;
            this.CollectionId = collectionId;
        }

        /// <summary>
        /// Returns a user-friendly description of the object's state.
        /// </summary>
        /// <returns>A string of the form: FileNo='x'; Path='C:\...'; SourceNo='x'; CollectionId='{x}'.</returns>
        public override string ToString()
        {
            // Doubled braces emit literal braces; nameof keeps the labels in step with property
            // renames.
            return String.Format("{{ {0}='{1}'; {2}='{3}'; {4}='{5}'; {6}='{7}' }}",  nameof(FileNo), FileNo, nameof(Path), Path, nameof(SourceNo), SourceNo, nameof(CollectionId), CollectionId);
        }
    }
}
