// Stand-in for the host platform's contract of an item of the home page (a task or tool the user starts).

namespace Lantedor.Platform.Interfaces.Home
{
    public interface IHomeItem
    {
    }
}
