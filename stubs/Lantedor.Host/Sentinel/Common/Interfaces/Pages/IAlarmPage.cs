// Stand-in for the host platform's contract of an alarm monitoring page.

namespace Lantedor.Sentinel.Common.Interfaces.Pages
{
    public interface IAlarmPage
    {
    }
}
