// Stand-in for the host platform's localised string table. The product's texts are not in this tree:
// a text id is answered with its number, never with made-up wording.
using System.Globalization;

namespace Lantedor.Sentinel.Resources
{
    public static class TLanguage
    {
        public static string GetString(int resourceId) => resourceId.ToString(CultureInfo.InvariantCulture);

        public static string GetString(int resourceId, CultureInfo culture) => GetString(resourceId);

        /// <summary>The text of a named resource: its name here.</summary>
        public static string GetString(TokenId tokenId) => tokenId.ToString();

        /// <summary>The language of the texts: the overridden one, else the system's.</summary>
        public static CultureInfo CurrentCulture => Lantedor.Resources.TBaseResource.OverriddenLanguage ?? CultureInfo.CurrentUICulture;

        public static string GetString(Tkey key) => key.ToString();

        public static string GetString(StringId id) => id.ToString();
    }
}
