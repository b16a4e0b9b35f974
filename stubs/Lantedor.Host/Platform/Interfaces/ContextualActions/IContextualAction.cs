// Stand-in for the host platform's contextual action (a command offered on an entity or a tile).
using System;
using Lantedor.Workspace;

namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface IContextualAction : IWorkspaceExtension
    {
    }
}
