// Stand-in for the host platform's test of a valid-flags mask carried as a long (event updates carry it so).
namespace Lantedor.Synergis.Common.Enumerations
{
    public static class ValidFlagsExtensions
    {
        public static bool HasFlag(this long validFlags, ValidFlags flag) => (validFlags & (long)flag) == (long)flag;
    }
}
