/*
 * Declares loading core cleanup settings, then reading them back as a model.
 */
using TelroTo.Business.Model;

namespace TelroTo.Business.Cleanup
{
    public interface ICoreCleanupSettingsBusiness
    {
        void LoadCoreCleanupSettings();

        CoreCleanupSettings GetCoreCleanupSettings();
    }
}
