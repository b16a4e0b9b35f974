// Stand-in for the host platform's day a time of an overlapped (fuzzy) daily coverage falls on, relative to the day.
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public enum CoverageDayOffset
    {
        Previous,
        Current,
        Next,
        Following,
        SameDay,
        NextDay,
    }
}
