/*
 * Inclusive range test: 5 is in 5..9, and when low is greater than high the result is always
 * false.
 */
using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Common.Extensions
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long")]
    public static class StructExtensions
    {
        public static bool IsInRange(this long number, long low, long high)
        {
            return (low <= number) && (number <= high);
        }
    }
}
