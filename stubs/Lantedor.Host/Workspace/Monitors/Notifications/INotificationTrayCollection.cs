// Stand-in for the host workspace's collection of notification trays of a monitor (Lantedor.Workspace.Monitors.Notifications).
namespace Lantedor.Workspace.Monitors.Notifications
{
    public interface INotificationTrayCollection
    {
        int Count { get; }
    }
}
