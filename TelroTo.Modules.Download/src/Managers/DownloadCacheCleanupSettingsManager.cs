/*
 * Loads and stores the download cache cleanup settings through the shared SettingsManager base.
 * The generic arguments pair the business settings model with its V1 XML model. This class
 * supplies only the settings file name and passes its constructor arguments straight to the base.
 */
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Managers;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.Download.Managers.Models.DownloadSettings.Serialization.V1;

namespace TelroTo.Modules.Download.Managers
{
    public class DownloadCacheCleanupSettingsManager : SettingsManager<Business.Models.DownloadCacheCleanupSettings, DownloadCacheCleanupSettings>, IDownloadCacheCleanupSettingsManager
    {
        private readonly ILoggerHelper _loggerHelper;
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// Same text as DownloadModuleSettings.Cleanup.CacheCleanupFileName, written here as its
        /// own literal.
        /// </summary>
        protected override string SettingsFileName => "DownloadCacheCleanupSettings.xml";

        public DownloadCacheCleanupSettingsManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string settingsFolder)
            : base(logHelperFactory, mappingHelper, serializationManager, settingsFolder)
        {

        }
    }
}
