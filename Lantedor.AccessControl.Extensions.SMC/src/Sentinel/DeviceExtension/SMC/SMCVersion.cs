/*
 * Parses a dotted version string into three integer parts and orders versions by them, so versions
 * can be sorted or compared.
 */
using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// Versions are types declared in the form [MAJOR].[MINOR].[BUILD]. For instance: 7.4.2602.34
    /// </summary>
    public class SMCVersion : IComparable<SMCVersion>, IComparable
    {
        public readonly int Build;

        public readonly int Major;

        public readonly int Minor;

        /// <summary>
        /// Only the first three dot-separated parts are read, and a missing or non-numeric part
        /// becomes 0. So "7.x" gives 7.0.0, and "7.4.2602.34" gives 7.4.2602 with the fourth part
        /// ignored. A null string throws on Split.
        /// </summary>
        public SMCVersion(string versionStr)
        {
            var elements = versionStr.Split('.');
            if (elements.Length > 0 && int.TryParse(elements[0], out var major))
            {
                Major = major;
            }
            else
            {
                Major = 0;
            }

            if (elements.Length > 1 && int.TryParse(elements[1], out var minor))
            {
                Minor = minor;
            }
            else
            {
                Minor = 0;
            }

            if (elements.Length > 2 && int.TryParse(elements[2], out var fix))
            {
                Build = fix;
            }
            else
            {
                Build = 0;
            }
        }

        public int CompareTo(object obj)
        {
            if (!(obj is SMCVersion arg))
            {
                throw new ArgumentNullException(nameof(obj));
            }

            return CompareTo(arg);
        }

        /// <summary>
        /// Compares Major, then Minor, then Build, stopping at the first difference. For 7.4.10
        /// against 7.5.0, Minor decides and -1 is returned without looking at Build. Any version
        /// ranks above null.
        /// </summary>
        public int CompareTo(SMCVersion other)
        {
            if (other == null)
            {
                return 1;
            }

            if (Major != other.Major)
            {
                return Major > other.Major ? 1 : -1;
            }

            if (Minor != other.Minor)
            {
                return Minor > other.Minor ? 1 : -1;
            }

            if (Build != other.Build)
            {
                return Build > other.Build ? 1 : -1;
            }

            return 0;
        }
    }
}
