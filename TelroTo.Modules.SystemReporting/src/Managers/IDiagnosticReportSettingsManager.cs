using TelroTo.Common.Managers;

namespace TelroTo.Modules.SystemReporting.Managers
{
    /// <summary>
    /// Loads and hands out the diagnostic report settings, read from their V1 XML form.
    /// </summary>
    public interface IDiagnosticReportSettingsManager : ISettingsManager<TelroTo.Modules.SystemReporting.Business.Models.DiagnosticReportSettings, TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.DiagnosticReportSettings>
    {
    }
}
