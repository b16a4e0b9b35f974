// Stand-in for the host platform's localised string table. The product's texts are not in this tree:
// a text id is answered with its number, never with made-up wording.
using System.Globalization;

namespace Lantedor.Sentinel.Resources
{
    public class TLanguage
    {
        public static string GetString(int stringID) => stringID.ToString(CultureInfo.InvariantCulture);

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

        /// <summary>Named string ids of the VertX plug-in; the text of one is its name here.</summary>
        public enum StringID
        {
            SIDCouldNotSaveConfigurationFile,
            SIDFailedToCommitTaskRestarts,
            SIDOfflineSyncScheduleIsNotCompatibleWithTheV10nFirmware,
        }

        /// <summary>The text of a named VertX string id: its name here.</summary>
        public static string GetString(StringID stringId) => stringId.ToString();

        /// <summary>The text of a named id: its name here.</summary>
        public static string GetString(StringId stringId) => stringId.ToString();

        /// <summary>
        /// A duration as its parts ("1d 2h 3m 4s"): only the units asked for, at most maxUnits of them, the
        /// zero parts left out unless all are zero. The unit letters are not the product's texts.
        /// </summary>
        public static string FormatTimeSpan(System.TimeSpan timeSpan, bool includeDays, bool includeHours, bool includeMinutes, bool includeSeconds, int maxUnits, bool abbreviated)
        {
            var parts = new System.Collections.Generic.List<string>();
            double remaining = System.Math.Abs(timeSpan.TotalSeconds);
            void Take(bool include, double unitSeconds, string unit)
            {
                if (!include || parts.Count >= maxUnits)
                    return;
                long count = (long)System.Math.Floor(remaining / unitSeconds);
                remaining -= count * unitSeconds;
                if (count > 0)
                    parts.Add(count.ToString(CultureInfo.CurrentCulture) + (abbreviated ? unit : " " + unit));
            }
            Take(includeDays, 86400, "d");
            Take(includeHours, 3600, "h");
            Take(includeMinutes, 60, "m");
            Take(includeSeconds, 1, "s");
            return parts.Count == 0 ? "0" : (timeSpan < System.TimeSpan.Zero ? "-" : string.Empty) + string.Join(" ", parts);
        }
        /// <summary>The language of the texts: the overridden one, else the system's.</summary>
        public static CultureInfo CurrentCulture => Lantedor.Resources.TBaseResource.OverriddenLanguage ?? CultureInfo.CurrentUICulture;

        public static string GetString(Tkey key) => key.ToString();

        /// <summary>A text key is answered with its name.</summary>

        // Named texts that XAML reads through {x:Static TLanguage.K…}: each is answered with its name.
        public static string KCancel => nameof(KCancel);
        public static string KDescription => nameof(KDescription);
        public static string KOK => nameof(KOK);
        public static string KRole => nameof(KRole);
        public static string KServer => nameof(KServer);
        public static string KUrl => nameof(KUrl);

        /// <summary>The reading direction of the texts' language: right to left for the languages written so.</summary>
        public static System.Windows.FlowDirection CultureFlowDirection => CurrentCulture.TextInfo.IsRightToLeft ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;

        /// <summary>A size in bytes with the largest binary unit that keeps it at 1 or more (B, KB, MB, GB, TB).</summary>
        public static string FormatFileSize(long bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double size = bytes;
            int unit = 0;
            while (unit < units.Length - 1 && System.Math.Abs(size) >= 1024)
            {
                size /= 1024;
                unit++;
            }
            return size.ToString(unit == 0 ? "0" : "0.##", CultureInfo.CurrentCulture) + " " + units[unit];
        }

        /// <summary>The English ordinal suffix of the number (1st, 2nd, 3rd, 4th, 11th, 12th, 13th, 21st...).</summary>
        public static string GetOrdinalSpecifier(int number)
        {
            int n = System.Math.Abs(number);
            if (n % 100 >= 11 && n % 100 <= 13)
                return "th";
            switch (n % 10)
            {
                case 1: return "st";
                case 2: return "nd";
                case 3: return "rd";
                default: return "th";
            }
        }

        /// <summary>A duration in all its units (days to seconds), at most maxUnits of them.</summary>
        public static string FormatTimeSpan(System.TimeSpan timeSpan, int maxUnits, bool abbreviated) => FormatTimeSpan(timeSpan, true, true, true, true, maxUnits, abbreviated);

        /// <summary>The text of a named text id of another resource set (Language, TAC_LM, TKeys, LogonStringID, …): its name here.</summary>
        public static string GetString(System.Enum id) => id.ToString();

        /// <summary>The text of a named id of the reporting texts: its name here.</summary>
        public static string GetString(TLID stringId) => stringId.ToString();
    }
}
