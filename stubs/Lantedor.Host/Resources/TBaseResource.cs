// Stand-in for the host platform's resource base (Lantedor.Resources): the language the string tables answer in.
using System.Globalization;

namespace Lantedor.Resources
{
    public static class TBaseResource
    {
        /// <summary>The language chosen on the command line, or null for the system's.</summary>
        public static CultureInfo OverriddenLanguage { get; private set; }

        public static void OverrideLanguage(CultureInfo culture)
        {
            OverriddenLanguage = culture;
        }
    }
}
