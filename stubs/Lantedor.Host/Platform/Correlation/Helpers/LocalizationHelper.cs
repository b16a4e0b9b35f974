// Stand-in for the host's localization of correlation names. The product's texts are not in this tree: a name
// written as a text id ("@1234" or "1234") is answered with the string table's text, any other name is kept.
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Correlation.Helpers
{
    public static class LocalizationHelper
    {
        public static bool TryLocalizeSecurityCenter(string name, out string localized)
        {
            if (name != null && int.TryParse(name.TrimStart('@'), out var id))
            {
                localized = TLanguage.GetString(id);
                return true;
            }

            localized = null;
            return false;
        }
    }
}
