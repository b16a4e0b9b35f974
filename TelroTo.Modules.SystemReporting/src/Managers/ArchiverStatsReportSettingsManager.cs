/*
 * Gives the shared settings manager base what it needs for archiver stats report settings: the
 * business model and its version-one serialized class as type arguments, and a fixed XML file
 * name. It adds no logic of its own. The constructor hands the log factory, mapping helper,
 * versioned serializer and settings folder straight to the base, which does the loading and
 * mapping.
 */
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Managers;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.SystemReporting.Business.Models;
using SerializedArchiverStatsReportSettingsV1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.ArchiverStatsReportSettings;

namespace TelroTo.Modules.SystemReporting.Managers
{
    public class ArchiverStatsReportSettingsManager : SettingsManager<ArchiverStatsReportSettings, SerializedArchiverStatsReportSettingsV1>, IArchiverStatsReportSettingsManager
    {
        private readonly ILoggerHelper _loggerHelper;
        private readonly IMappingHelper _mappingHelper;

        protected override string SettingsFileName => "ArchiverStatsReportSettings.xml";

        public ArchiverStatsReportSettingsManager(
            ILogHelperFactory logHelperFactory,
            IMappingHelper mappingHelper,
            IVersionedXmlSerializer serializationManager,
            string settingsFolder)
            : base(logHelperFactory, mappingHelper, serializationManager, settingsFolder)
        {
        }
    }
}
