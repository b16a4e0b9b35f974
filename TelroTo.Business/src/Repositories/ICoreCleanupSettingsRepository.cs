/*
 * Declares a Load step and a getter that returns CoreCleanupSettings.
 */
using TelroTo.Business.Model;

namespace TelroTo.Business.Repositories
{
    public interface ICoreCleanupSettingsRepository
    {
        void Load();
        CoreCleanupSettings GetCoreCleanupSettings();
    }
}
