// Stand-in for the host platform's localized string table. The texts are not available here: a string is its id.
using System.Globalization;

namespace Lantedor.Sentinel.Resources
{
    public static class TLanguage
    {
        public static string GetString(int resourceId) => resourceId.ToString(CultureInfo.InvariantCulture);

        public static string GetString(int resourceId, CultureInfo culture) => GetString(resourceId);
    }
}
