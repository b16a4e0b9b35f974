/*
 * Holds the XML file names under which the two sets of download cleanup settings are stored.
 */
namespace TelroTo.Modules.Download.Constants
{
    public class DownloadModuleSettings
    {
        public class Cleanup
        {
            public const string CacheCleanupFileName = "DownloadCacheCleanupSettings.xml";
            public const string ModuleCleanupFileName = "DownloadModuleCleanupSettings.xml";
        }
    }
}
