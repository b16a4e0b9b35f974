using TelroTo.Common.Managers;

namespace TelroTo.Modules.SystemReporting.Managers
{
    /// <summary>
    /// Loads and hands out the machine report settings, read from their V1 XML form.
    /// </summary>
    public interface IMachineReportSettingsManager : ISettingsManager<TelroTo.Modules.SystemReporting.Business.Models.MachineReportSettings, TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.MachineReportSettings>
    {
    }
}
