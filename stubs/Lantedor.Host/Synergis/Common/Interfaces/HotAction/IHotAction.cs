// Stand-in for the host platform's hot action contract (an action a user triggers from a shortcut).
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Common.Interfaces.HotAction
{
    public interface IHotAction
    {
        ActionType ActionType { get; }

        string Description { get; }

        bool CanExecute();

        bool Execute();

        RoutableAction ToAction();
        void Update(string description, RoutableAction action);
    }
}
