// Stand-in for the host platform's table of trademarked names: a text id is answered with its number, like TLanguage.
using System.Globalization;

namespace Lantedor.Sentinel.Resources
{
    public static class TTrademark
    {
        public static string GetString(int stringID) => stringID.ToString(CultureInfo.InvariantCulture);
    }
}
