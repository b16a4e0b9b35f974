/*
 * Loads and stores the download module cleanup settings through the shared SettingsManager base.
 * The generic arguments pair the business settings model with its V1 XML model. This class
 * supplies only the settings file name and hands its constructor arguments to the base.
 */
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Managers;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.Download.Managers.Models.DownloadSettings.Serialization.V1;

namespace TelroTo.Modules.Download.Managers
{
    public class DownloadModuleCleanupSettingsManager : SettingsManager<Business.Models.DownloadModuleCleanupSettings,DownloadModuleCleanupSettings>, IDownloadModuleCleanupSettingsManager
    {
        private readonly ILoggerHelper _loggerHelper;
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// Same text as DownloadModuleSettings.Cleanup.ModuleCleanupFileName, written here as its
        /// own literal.
        /// </summary>
        protected override string SettingsFileName => "DownloadModuleCleanupSettings.xml";
        public DownloadModuleCleanupSettingsManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string settingsFolder)
           : base(logHelperFactory, mappingHelper, serializationManager, settingsFolder)
        {

        }
    }
}
