// Stand-in for the host platform's recurrence type of a scheduled task.
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public enum EScheduleType
    {
        Unknown,
        OneShot,
        OnStartup,
        ByMinute,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly,
        Interval,
    }
}
