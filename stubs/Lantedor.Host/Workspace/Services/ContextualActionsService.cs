// Stand-in for the host workspace's ContextualActionsService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.ContextualActions;

namespace Lantedor.Workspace.Services
{
    public class ContextualActionsService : Lantedor.Platform.Interfaces.Services.IContextualActionsService
    {
        private readonly List<IContextualAction> m_actions = new List<IContextualAction>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IContextualAction> Actions => m_actions.AsReadOnly();

        public void Register(IContextualAction item)
        {
            if (!m_actions.Contains(item))
            {
                m_actions.Add(item);
            }
        }

        public void Unregister(IContextualAction item)
        {
            m_actions.Remove(item);
        }

        private readonly List<IContextualActionGroup> m_groups = new List<IContextualActionGroup>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IContextualActionGroup> Groups => m_groups.AsReadOnly();

        public void Register(IContextualActionGroup item)
        {
            if (!m_groups.Contains(item))
            {
                m_groups.Add(item);
            }
        }

        public void Unregister(IContextualActionGroup item)
        {
            m_groups.Remove(item);
        }

        /// <summary>
        /// The registered actions and groups, in order of priority. Registrations here carry no context: every one is offered
        /// in every context, and an action's CanExecute decides whether it is available.
        /// </summary>
        public IList<IContextualActionBase> GetActionItems(System.Guid contextId)
        {
            var items = new List<IContextualActionBase>();
            items.AddRange(m_actions);
            items.AddRange(m_groups);
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(items, i => i.Priority));
        }

        /// <summary>
        /// The registered actions that can run in that context and the groups holding one, in order of priority. Registrations
        /// here carry no group: the group id picks nothing out.
        /// </summary>
        public IList<IContextualActionBase> GetActionItems(System.Guid groupId, IContextualActionContext context)
        {
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(GetActionItems(groupId), i => IsAvailable(i, context)));
        }

        public IList<System.Windows.Controls.MenuItem> BuildMenuItems(IContextualActionContext context)
        {
            return BuildMenuItems(GetActionItems(context?.Id ?? System.Guid.Empty), context);
        }

        /// <summary>One menu item per action (enabled when it can run, running it when clicked) and a sub-menu per group.</summary>
        public IList<System.Windows.Controls.MenuItem> BuildMenuItems(IList<IContextualActionBase> items, IContextualActionContext context)
        {
            var menuItems = new List<System.Windows.Controls.MenuItem>();
            if (items == null)
            {
                return menuItems;
            }
            foreach (var item in items)
            {
                var menuItem = new System.Windows.Controls.MenuItem { Header = item.Name };
                if (item is IContextualActionGroup group)
                {
                    foreach (var child in BuildMenuItems(System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(group.Actions, a => a.Priority)), context))
                    {
                        menuItem.Items.Add(child);
                    }
                    menuItem.IsEnabled = menuItem.Items.Count > 0;
                }
                else if (item is IContextualAction action)
                {
                    menuItem.IsEnabled = action.CanExecute(context);
                    menuItem.Click += (sender, e) => action.Execute(context);
                }
                menuItems.Add(menuItem);
            }
            return menuItems;
        }

        private static bool IsAvailable(IContextualActionBase item, IContextualActionContext context)
        {
            if (item is IContextualAction action)
            {
                return action.CanExecute(context);
            }
            return item is IContextualActionGroup group && System.Linq.Enumerable.Any(group.Actions, a => IsAvailable(a, context));
        }
    
        /// <summary>As <see cref="BuildMenuItems(IContextualActionContext)"/>, for the actions whose priority lies between the bounds (inclusive).</summary>
        public IList<System.Windows.Controls.MenuItem> BuildMenuItems(IContextualActionContext context, int minPriority, int maxPriority)
        {
            var items = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(GetActionItems(context?.Id ?? System.Guid.Empty), i => i.Priority >= minPriority && i.Priority <= maxPriority));
            return BuildMenuItems(items, context);
        }
    }
}
