// Stand-in for the host workspace's action service (sends actions for the user).
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public interface IActionService
    {
        bool CanExecute(RoutableAction action);

        /// <summary>Sends the action and shows the message as a notification.</summary>
        void LaunchActionWithNotification(RoutableAction action, string message);
    }
}
