namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a gpack extraction manager.
    /// </summary>
    public interface IGpackExtractionManager
    {
        /// <summary>
        /// Extracts the gpack.
        /// </summary>
        /// <param name="packageLocation">The package location.</param>
        /// <param name="extractLocation">The extract location.</param>
        void ExtractGpack(string packageLocation, string extractLocation);

        /// <summary>
        /// Gets the content size of a gpack.
        /// </summary>
        /// <param name="gpackPath">The gpack path.</param>
        /// <returns>The compressed and uncompressed gpack content size in bytes.</returns>
        long GetGpackContentSize(string gpackPath);
    }
}
