using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Platform.Interfaces.SystemStatus.Providers;
using Lantedor.Platform.Windows.Data.ContextualActions;

namespace Lantedor.Platform.Windows.Controls.ContextualActions
{
    /// <summary>
    /// Class for the <see cref="ISystemStatusContextualActionContext"/>
    /// </summary>
    public sealed class SystemStatusContextualActionActionContext : ContextualActionContext, ISystemStatusContextualActionContext
    {
        /// <summary>
        /// Gets the unique id of the contextual action context
        /// </summary>
        public override Guid Id { get { return ContextualActionContextGuids.SystemStatus; } }

        /// <summary>
        /// Gets the <see cref="ISystemStatusProvider"/>
        /// </summary>
        public ISystemStatusProvider Provider { get; private set; }

        /// <summary>
        /// Gets the list of all selected entities in the system
        /// </summary>
        public IList<Guid> SelectedEntities { get; private set; }

        /// <summary>
        /// Initializes an instance of <see cref="SystemStatusContextualActionActionContext"/>
        /// </summary>
        /// <param name="target">The target <see cref="UIElement"/> in which we need to perform the contextual action</param>
        /// <param name="provider">The <see cref="ISystemStatusProvider"/></param>
        /// <param name="selectedEntities">The selected entities as <see cref="IList{Guid}"/></param>
        public SystemStatusContextualActionActionContext(UIElement target, ISystemStatusProvider provider, IList<Guid> selectedEntities) : base(target)
        {
            // Provider and selection are stored as given, with no null checks and no copy of the
            // list.
            Provider = provider;
            // Callers' later changes to this list are visible through the context.
            SelectedEntities = selectedEntities;
        }
    }
}
