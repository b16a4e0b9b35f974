using TelroTo.Common.Managers;

namespace TelroTo.Modules.SystemReporting.Managers
{
    /// <summary>
    /// Loads and hands out the archiver statistics report settings, read from their V1 XML form.
    /// </summary>
    public interface IArchiverStatsReportSettingsManager : ISettingsManager<TelroTo.Modules.SystemReporting.Business.Models.ArchiverStatsReportSettings, TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.ArchiverStatsReportSettings>
    {
    }
}
