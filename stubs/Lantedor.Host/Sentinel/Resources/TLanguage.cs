// Stand-in for the host platform's localised string table. The product's texts are not in this tree:
// a text id is answered with its number, never with made-up wording.
using System.Globalization;

namespace Lantedor.Sentinel.Resources
{
    public class TLanguage
    {
        public static string GetString(int resourceId) => resourceId.ToString(CultureInfo.InvariantCulture);

        public static string GetString(int resourceId, CultureInfo culture) => GetString(resourceId);

        /// <summary>The text of a named resource: its name here.</summary>
        public static string GetString(TokenId tokenId) => tokenId.ToString();

        /// <summary>The text of an id from this language module: its number here.</summary>
        public string GetStringBase(int resourceId) => GetString(resourceId);

        /// <summary>The abbreviation of the zone at that time: the initials of its standard or daylight name.</summary>
        public static string GetTimeZoneAbbreviation(System.TimeZoneInfo timeZone, System.DateTime dateTime)
        {
            if (timeZone == null)
                return string.Empty;
            string name = timeZone.IsDaylightSavingTime(dateTime) ? timeZone.DaylightName : timeZone.StandardName;
            var initials = new System.Text.StringBuilder();
            foreach (string word in (name ?? string.Empty).Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
                initials.Append(char.ToUpperInvariant(word[0]));
            return initials.ToString();
        }

        /// <summary>A bit rate with the largest decimal unit that keeps it at 1 or more (bps, kbps, Mbps, Gbps).</summary>
        public static string FormatBitRate(double bitsPerSecond)
        {
            string[] units = { "bps", "kbps", "Mbps", "Gbps" };
            int unit = 0;
            while (unit < units.Length - 1 && System.Math.Abs(bitsPerSecond) >= 1000)
            {
                bitsPerSecond /= 1000;
                unit++;
            }
            return bitsPerSecond.ToString("0.##", CultureInfo.CurrentCulture) + " " + units[unit];
        }

        /// <summary>The text of a named id: its name here.</summary>
        public static string GetString(StringId stringId) => stringId.ToString();
    }
}
