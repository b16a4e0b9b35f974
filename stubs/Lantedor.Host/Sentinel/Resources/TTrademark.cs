// Stand-in for the host platform's table of trademarked names: a text id is answered with its number, like TLanguage.
using System.Globalization;

namespace Lantedor.Sentinel.Resources
{
    public static class TTrademark
    {
        public static string GetString(int stringID) => stringID.ToString(CultureInfo.InvariantCulture);

        /// <summary>The text of a named id: its name here.</summary>
        public static string GetString(StringId stringId) => stringId.ToString();

        /// <summary>The trademarked name of a named id: its name here.</summary>
        public static string GetString(Trademark id) => id.ToString();

        /// <summary>The trademarked AutoVu name of a named id: its name here.</summary>
        public static string GetString(LanguageSources.TrademarkProvider.TrademarkList id) => id.ToString();
    }
}
