// Stand-in for the host platform's recurrence of a task run when its role starts.
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public class OnStartupSchedule : ScheduleBase
    {
    }
}
