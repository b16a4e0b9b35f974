/*
 * Adapts the platform's TLanguage lookup to ILocalizedStringProvider, passing each resource id
 * straight through.
 */
using Lantedor.Sentinel.Resources;
using Lantedor.UnitAssistant.Interface.Provider;

namespace Lantedor.UnitAssistant.Security.Interface.Provider
{
    internal class PlatformLocalizedStringProvider : ILocalizedStringProvider
    {
        public string GetString(int resourceId)
        {
            return TLanguage.GetString(resourceId);
        }
    }
}
