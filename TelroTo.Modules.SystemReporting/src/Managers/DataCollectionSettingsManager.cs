/*
 * Binds the data collection settings model to its V1 serialized form and to the settings file
 * name. It passes the settings folder and helpers to the SettingsManager base and adds no members
 * beyond the file name.
 */
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Managers;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1;

namespace TelroTo.Modules.SystemReporting.Managers
{
    using Model = TelroTo.Modules.SystemReporting.Models.DataCollectionSettings;
    using V1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.DataCollectionSettings;
    
    /// <summary>
    ///     Manages the settings related to data collection.
    /// </summary>
    public class DataCollectionSettingsManager : SettingsManager<Model, V1>, IDataCollectionSettingsManager
    {
        /// <summary>
        /// Same text as SystemReportingModuleSettings.DataCollection.SettingsFileName.
        /// </summary>
        protected override string SettingsFileName => "DataCollectionSettings.xml";

        /// <summary>
        /// The settings folder is passed through unchanged and combined by the base with the name
        /// above.
        /// </summary>
        public DataCollectionSettingsManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string settingsFolder) 
            : base(logHelperFactory, mappingHelper, serializationManager, settingsFolder)
        {
        }
    }
}
