// Stand-in for the host platform's kind of schedule (the tree's own values: compiler numbering).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ScheduleType
    {
        Normal,
        ControllerCoverageSchedule,
    }
}
