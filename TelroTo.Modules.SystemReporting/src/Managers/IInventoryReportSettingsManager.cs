using TelroTo.Common.Managers;

namespace TelroTo.Modules.SystemReporting.Managers
{
    /// <summary>
    /// Loads and hands out the inventory report settings, read from their V1 XML form.
    /// </summary>
    public interface IInventoryReportSettingsManager : ISettingsManager<TelroTo.Modules.SystemReporting.Business.Models.InventoryReportSettings, TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.InventoryReportSettings>
    {
    }
}
