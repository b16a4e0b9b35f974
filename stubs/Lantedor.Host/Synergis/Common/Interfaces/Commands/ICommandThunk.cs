// Stand-in for the host platform's contract of an object that evaluates and executes workspace commands.
namespace Lantedor.Synergis.Common.Interfaces.Commands
{
    public interface ICommandThunk
    {
        void EvaluateCommand(Lantedor.Workspace.Commands.IWorkspaceCommand command, Lantedor.Workspace.Commands.EvaluateCommandEventArgs args);

        void ExecuteCommand(Lantedor.Workspace.Commands.IWorkspaceCommand command, Lantedor.Workspace.Commands.ExecuteCommandEventArgs args);
    }
}
