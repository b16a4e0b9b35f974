// Stand-in for the host platform's localized string tables (Lantedor.Sentinel.Resources.TLanguage).
// The string tables are not in this tree: no id has a text here, so every lookup gives null and the
// callers use their own default text.
namespace Lantedor.Sentinel.Resources
{
    public static class TLanguage
    {
        public static string GetString(int id)
        {
            return null;
        }
    }
}
