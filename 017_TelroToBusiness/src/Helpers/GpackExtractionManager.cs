namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Extracts a downloaded gpack (a zip archive) and tells how much room its content takes.
    /// </summary>
    public class GpackExtractionManager : IGpackExtractionManager
    {
        private readonly IGpackManager _gpackManager;

        public GpackExtractionManager(IGpackManager gpackManager)
        {
            _gpackManager = gpackManager;
        }

        public void ExtractGpack(string packageLocation, string extractLocation)
        {
            _gpackManager.ExtractZipToLocation(packageLocation, extractLocation);
        }

        public long GetGpackContentSize(string gpackPath)
        {
            return _gpackManager.GetUncompressedSize(gpackPath);
        }
    }
}
