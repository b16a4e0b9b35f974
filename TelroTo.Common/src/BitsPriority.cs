/*
 * BITS transfer priority, from Foreground (0), the highest, down to Low (3).
 */
namespace TelroTo.Common
{
    public enum BitsPriority
    {
        Foreground = 0,
        High = 1,
        Normal = 2,
        Low = 3
    }
}
