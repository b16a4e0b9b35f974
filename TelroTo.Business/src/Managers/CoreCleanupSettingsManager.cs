/*
 * Binds CoreCleanupSettings to its versioned serialization model and to a fixed file name. The
 * SettingsManager base receives the logger factory, mapper, serializer and folder unchanged and
 * does all loading and saving.
 */
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Managers;
using TelroTo.Common.Xml.Serializers;
using CoreCleanupSettingsModel = TelroTo.Business.Model.Serialization.CoreSettings.Cleanup.V1.CoreCleanupSettings;

namespace TelroTo.Business.Managers
{
    public class CoreCleanupSettingsManager : SettingsManager<CoreCleanupSettings, CoreCleanupSettingsModel>, ICoreCleanupSettingsManager
    {
        private readonly ILoggerHelper _loggerHelper;
        private readonly IMappingHelper _mappingHelper;
        /// <summary>
        /// nameof gives the type name, so the file is "CoreCleanupSettings.xml". Renaming the class
        /// would change the file looked for on disk.
        /// </summary>
        protected override string SettingsFileName => $"{nameof(CoreCleanupSettings)}.xml";

        public CoreCleanupSettingsManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string settingsFolder) : base(logHelperFactory, mappingHelper, serializationManager, settingsFolder)
        {
        }
    }
}
