namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a gpack manager.
    /// </summary>
    public interface IGpackManager
    {
        /// <summary>
        /// Creates the zip gpack file.
        /// </summary>
        /// <param name="zipFile">The zip file.</param>
        /// <param name="sourcePath">The source path.</param>
        void CreateZip(string zipFile, string sourcePath);

        /// <summary>
        /// Extracts the zip file to a destination path.
        /// </summary>
        /// <param name="zipPath">The zip path.</param>
        /// <param name="destinationPath">The destination path.</param>
        void ExtractZipToLocation(string zipPath, string destinationPath);

        /// <summary>
        /// Gets the hash from a gpack.
        /// </summary>
        /// <param name="gpackPath">The gpack path.</param>
        /// <returns>The SHA256 hash</returns>
        string GetGpackHash(string gpackPath);

        /// <summary>
        /// Gets the hash from a gpack item.
        /// </summary>
        /// <param name="gpackItemPath">The gpack item path.</param>
        /// <returns>The SHA256 hash</returns>
        string GetGpackItemHash(string gpackItemPath);

        /// <summary>
        /// Gets the uncompressed size of the content of a compressed file (gpak or gpakitem).
        /// </summary>
        /// <param name="compressedFilePath"></param>
        /// <returns>Uncompressed size in bytes.</returns>
        long GetUncompressedSize(string compressedFilePath);

        /// <summary>
        /// Determines whether the specified gpack file path is extractable.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        /// <c>true</c> if the specified file path is extractable; otherwise, <c>false</c>.
        /// </returns>
        bool IsExtractable(string filePath);
    }
}
