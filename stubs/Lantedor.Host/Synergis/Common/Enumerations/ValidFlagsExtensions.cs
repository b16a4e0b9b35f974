// Stand-in for the host platform's helper that reads a ValidFlags value stored as a number.
namespace Lantedor.Synergis.Common.Enumerations
{
    public static class ValidFlagsExtensions
    {
        /// <summary>Whether every bit of <paramref name="flag"/> is set in <paramref name="value"/>.</summary>
        public static bool HasFlag(this long value, ValidFlags flag) => (value & (long)flag) == (long)flag;
    }
}
