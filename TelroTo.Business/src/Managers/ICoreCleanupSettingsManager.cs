using TelroTo.Business.Model;
using TelroTo.Common.Managers;
using CoreCleanupSettingsModel = TelroTo.Business.Model.Serialization.CoreSettings.Cleanup.V1.CoreCleanupSettings;

namespace TelroTo.Business.Managers
{
    /// <summary>The cleanup settings of the update engine (CoreCleanupSettings.xml in the settings folder).</summary>
    public interface ICoreCleanupSettingsManager : ISettingsManager<CoreCleanupSettings, CoreCleanupSettingsModel>
    {
    }
}
