// Stand-in for the host platform's Lantedor.Sentinel.Common.Interfaces.Services.IActionHandler (runs one type of action in the client).
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public interface IActionHandler
    {
        ActionType ActionType { get; }

        bool CanExecute(RoutableAction action);

        void Execute(RoutableAction action);

        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace);
    }
}
