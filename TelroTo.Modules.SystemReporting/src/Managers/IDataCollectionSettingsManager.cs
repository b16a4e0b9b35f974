using TelroTo.Common.Managers;

namespace TelroTo.Modules.SystemReporting.Managers
{
    /// <summary>
    /// Loads and hands out the data collection settings, read from their V1 XML form.
    /// </summary>
    public interface IDataCollectionSettingsManager : ISettingsManager<TelroTo.Modules.SystemReporting.Models.DataCollectionSettings, TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.DataCollectionSettings>
    {
    }
}
