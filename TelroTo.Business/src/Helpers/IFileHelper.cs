namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a file helper.
    /// </summary>
    public interface IFileHelper
    {
        /// <summary>
        /// Determines whether the disk has enough available space for a file.
        /// </summary>
        /// <param name="fileSize">Size of the file.</param>
        /// <param name="location">The location.</param>
        /// <returns>
        ///   <c>true</c> if the disk has enough available space; otherwise, <c>false</c>.
        /// </returns>
        bool HasAvailableSpace(long fileSize, string location);

        /// <summary>
        /// Tries to validate the available disk space.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="hasAvailableDiskSpace">If set to <c>true</c>, the disk space is available.</param>
        /// <returns></returns>
        bool TryValidateAvailableDiskSpace(string path, out bool hasAvailableDiskSpace);
    }
}
