/*
 * Holds the recommended-firmware settings through the shared SettingsManager base. That base is
 * typed on both the business model and the V1 serialized model. This class only supplies the file
 * name from the constants class and passes the logger factory, mapping helper, versioned XML
 * serializer and folder on to the base.
 */
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Managers;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.RecommendedFirmware.Business.Models;

namespace TelroTo.Modules.RecommendedFirmware.Managers
{
    public class RecommendedFirmwareSettingsManager : SettingsManager<RecommendedFirmwareSettings, TelroTo.Modules.RecommendedFirmware.Managers.Models.Settings.Serialization.V1.RecommendedFirmwareSettings>, IRecommendedFirmwareSettingsManager
    {
        private readonly ILoggerHelper _loggerHelper;
        private readonly IMappingHelper _mappingHelper;

        protected override string SettingsFileName
        {
            get
            {
                return Constants.RecommendedFirmwareSettings.FileName;
            }
        }

        /// <summary>
        /// settingsFolder is a plain string, so the module builds this manager through a factory
        /// registration rather than plain type resolution.
        /// </summary>
        public RecommendedFirmwareSettingsManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string settingsFolder)
            : base(logHelperFactory, mappingHelper, serializationManager, settingsFolder)
        {
        }
    }
}
