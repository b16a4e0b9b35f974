// Stand-in for the host platform's contract of a sub-item of a home page item.

namespace Lantedor.Platform.Interfaces.Home
{
    public interface IHomeSubItem
    {
    }
}
