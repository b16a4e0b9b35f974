// Stand-in for the host platform's recurrence of a task run every minute.
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public class ByMinuteSchedule : ScheduleBase
    {
    }
}
