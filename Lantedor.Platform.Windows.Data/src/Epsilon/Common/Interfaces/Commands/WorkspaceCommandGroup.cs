/*
 * Abstract base for workspace commands that act as groups: it passes the workspace to the base
 * command and reports that no input gesture type is supported.
 */
using Lantedor.Workspace.Commands;

namespace Lantedor.Epsilon.Common.Interfaces.Commands
{
    public abstract class WorkspaceCommandGroup : WorkspaceCommand, IWorkspaceCommandGroup, ICommandInfo
    {
        protected WorkspaceCommandGroup(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace) : base(workspace)
        {
        }

        public override bool IsInputGestureTypeSupported(CommandGesturesType gestureType)
        {
            return false;
        }
    }
}
