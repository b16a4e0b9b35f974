// Stand-in for the host platform's contract of an object that evaluates and executes workspace commands.
namespace Lantedor.Workspace.Commands
{
    public interface ICommandThunk
    {
        void EvaluateCommand(IWorkspaceCommand command, EvaluateCommandEventArgs args);

        void ExecuteCommand(IWorkspaceCommand command, ExecuteCommandEventArgs args);
    }
}
