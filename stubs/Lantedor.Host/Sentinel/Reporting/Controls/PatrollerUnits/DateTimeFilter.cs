// Stand-in for the host platform's Lantedor.Sentinel.Reporting.Controls.PatrollerUnits.DateTimeFilter (the patroller reports' time filter): only its time range choices.
namespace Lantedor.Sentinel.Reporting.Controls.PatrollerUnits
{
    public class DateTimeFilter
    {
        public enum TimeRange : byte
        {
            PastMonth,
        }
    }
}
