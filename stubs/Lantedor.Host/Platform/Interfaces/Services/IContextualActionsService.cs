// Stand-in for the host workspace's contextual actions service.
using System;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Workspace.Services;

namespace Lantedor.Platform.Interfaces.Services
{
    public interface IContextualActionsService : IService
    {
        void Register(IContextualAction action);

        void Unregister(IContextualAction action);

        void Register(IContextualActionGroup group);

        void Unregister(IContextualActionGroup group);

        /// <summary>The actions and groups offered in that context (by its id), in order of priority.</summary>
        System.Collections.Generic.IList<IContextualActionBase> GetActionItems(Guid contextId);

        /// <summary>The actions and groups of that group that can run in that context, in order of priority.</summary>
        System.Collections.Generic.IList<IContextualActionBase> GetActionItems(Guid groupId, IContextualActionContext context);

        /// <summary>The menu items of the actions offered in that context.</summary>
        System.Collections.Generic.IList<System.Windows.Controls.MenuItem> BuildMenuItems(IContextualActionContext context);

        /// <summary>The menu items of those actions and groups (a group as a sub-menu) for that context.</summary>
        System.Collections.Generic.IList<System.Windows.Controls.MenuItem> BuildMenuItems(System.Collections.Generic.IList<IContextualActionBase> items, IContextualActionContext context);
    
        /// <summary>The menu items of the actions of that context whose priority lies between the bounds (inclusive).</summary>
        System.Collections.Generic.IList<System.Windows.Controls.MenuItem> BuildMenuItems(IContextualActionContext context, int minPriority, int maxPriority);
    }
}
