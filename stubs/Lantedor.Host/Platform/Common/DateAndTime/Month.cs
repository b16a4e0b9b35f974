// Stand-in for the host platform's month of the year (January is 1).
namespace Lantedor.Platform.Common.DateAndTime
{
    public enum Month
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December,
    }
}
