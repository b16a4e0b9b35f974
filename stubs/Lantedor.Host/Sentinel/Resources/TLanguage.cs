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
        /// <summary>A text key is answered with its name.</summary>
        public static string GetString(Tkey key) => key.ToString();
    }
}
