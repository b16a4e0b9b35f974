// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Commands.ICommandHandler (evaluates and runs one workspace command for a plug-in).
using System;
using Lantedor.Workspace.Commands;

namespace Lantedor.Synergis.Common.Interfaces.Commands
{
    public interface ICommandHandler
    {
        Guid CommandId { get; }

        Action<IWorkspaceCommand, EvaluateCommandEventArgs> EvaluateCommandHandler { get; }

        Action<IWorkspaceCommand, ExecuteCommandEventArgs> ExecuteCommandHandler { get; }
    }
}
