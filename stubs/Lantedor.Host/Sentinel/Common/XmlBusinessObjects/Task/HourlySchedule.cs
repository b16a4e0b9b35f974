// Stand-in for the host platform's recurrence of a task run every hour.
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public class HourlySchedule : ScheduleBase
    {
    }
}
