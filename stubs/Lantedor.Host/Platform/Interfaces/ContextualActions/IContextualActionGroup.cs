// Stand-in for the host platform's group of contextual actions.
using System;
using Lantedor.Workspace;

namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface IContextualActionGroup : IWorkspaceExtension, IContextualActionBase
    {
        /// <summary>The actions and groups of the group.</summary>
        System.Collections.Generic.IEnumerable<IContextualActionBase> Actions { get; }
    }
}
