using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Platform.Windows.Data.ContextualActions;
using Lantedor.Workspace.Commands;

namespace Lantedor.Platform.Windows.Controls.ContextualActions
{
    /// <summary>
    /// Class for the <see cref="IEntityBrowserContextualActionContext"/>
    /// </summary>
    public sealed class EntityBrowserContextualActionContext : ContextualActionContext, IEntityBrowserContextualActionContext
    {
        /// <summary>
        /// Gets the unique id of the contextual action context
        /// </summary>
        public override Guid Id { get { return ContextualActionContextGuids.EntityBrowser; } }

        /// <summary>
        /// Gets the list of all selected entities in the system
        /// </summary>
        public IList<Guid> SelectedEntities { get; private set; }

        /// <summary>
        /// Gets the <see cref="CommandScope.ReadOnly"/>
        /// </summary>
        public override CommandScope? Scope
        {
            // The entity browser context always reports a read-only scope, unlike the base default
            // of null.
            get { return CommandScope.ReadOnly; }
        }

        /// <summary>
        /// Initializes an instance of <see cref="EntityBrowserContextualActionContext"/>
        /// </summary>
        /// <param name="target">The target <see cref="UIElement"/> in which we need to perform the contextual action</param>
        /// <param name="selectedEntities">The selected entities as <see cref="IList{Guid}"/></param>
        public EntityBrowserContextualActionContext(UIElement target, IList<Guid> selectedEntities) : base(target)
        {
            // The list is kept by reference, not copied; null or empty selections pass through
            // unchecked.
            SelectedEntities = selectedEntities;
        }
    }
}
