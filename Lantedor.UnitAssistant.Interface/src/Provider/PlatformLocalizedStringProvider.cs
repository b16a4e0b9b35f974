/*
 * Fulfils ILocalizedStringProvider by passing each resource id to TLanguage.GetString and
 * returning its string.
 */
using Lantedor.Sentinel.Resources;

namespace Lantedor.UnitAssistant.Interface.Provider
{
    public class PlatformLocalizedStringProvider : ILocalizedStringProvider
    {
        public string GetString(int resourceId)
        {
            return TLanguage.GetString(resourceId);
        }
    }
}
