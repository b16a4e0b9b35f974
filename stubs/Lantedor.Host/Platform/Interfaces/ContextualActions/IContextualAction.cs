// Stand-in for the host platform's contextual action (a command offered on an entity or a tile).
using System;
using Lantedor.Workspace;

namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface IContextualAction : IWorkspaceExtension, IContextualActionBase
    {
        /// <summary>The menu shown beside the action's button, or null for a plain button.</summary>
        System.Windows.Controls.ContextMenu SplitMenu { get; }

        bool CanExecute(IContextualActionContext context);

        void Execute(IContextualActionContext context);

        /// <summary>A copy of the action, so state set on one menu entry does not touch the shared instance.</summary>
        object Clone();
    }
}
