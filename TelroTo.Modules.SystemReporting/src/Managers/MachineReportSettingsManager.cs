/*
 * Binds the machine report settings model to its V1 serialized form and to its settings file name.
 * All arguments go to the SettingsManager base, and the class adds nothing beyond the file name.
 */
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Managers;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1;

namespace TelroTo.Modules.SystemReporting.Managers
{
    using Model = TelroTo.Modules.SystemReporting.Business.Models.MachineReportSettings;
    using V1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.MachineReportSettings;

    /// <summary>
    ///     Manages the machine report settings.
    /// </summary>
    public class MachineReportSettingsManager : SettingsManager<Model, V1>, IMachineReportSettingsManager
    {
        private readonly ILoggerHelper _loggerHelper;
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// Same text as SystemReportingModuleSettings.MachineReport.FileName.
        /// </summary>
        protected override string SettingsFileName => "MachineReportSettings.xml";

        /// <summary>
        /// Every argument is forwarded to the base constructor unchanged.
        /// </summary>
        public MachineReportSettingsManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string settingsFolder) 
            : base(logHelperFactory, mappingHelper, serializationManager, settingsFolder)
        {
        }
    }
}
