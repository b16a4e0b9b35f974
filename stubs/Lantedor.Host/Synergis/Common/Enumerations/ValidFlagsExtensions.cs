// Stand-in for the host platform's helper that reads a ValidFlags value stored as a number.
namespace Lantedor.Synergis.Common.Enumerations
{
    public static class ValidFlagsExtensions
    {
        /// <summary>Whether every bit of <paramref name="flag"/> is set in <paramref name="value"/>.</summary>
        public static bool HasFlag(this long value, ValidFlags flag) => (value & (long)flag) == (long)flag;

        /// <summary>Whether any bit of <paramref name="flags"/> is set in <paramref name="value"/>.</summary>
        public static bool HasAtLeastOneFlag(this long value, ValidFlags flags) => (value & (long)flags) != 0;

        /// <summary>Whether the value carries the Status flag (a status change rather than a configuration one).</summary>
        public static bool IsStatus(this long value) => HasFlag(value, ValidFlags.Status);
    }
}
