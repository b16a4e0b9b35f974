using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Platform.Windows.Data.ContextualActions;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Platform.Windows.Controls.ContextualActions
{
    /// <summary>
    /// Class for the <see cref="IAddEntityContextualActionContext"/>
    /// </summary>
    public sealed class AddEntityContextualActionContext : ContextualActionContext, IAddEntityContextualActionContext
    {
        /// <summary>
        /// Gets the unique id of the contextual action context
        /// </summary>
        public override Guid Id { get { return ContextualActionContextGuids.AddEntity; } }
        
        /// <summary>
        /// Gets the selected configuration page in the system
        /// </summary>
        public IConfigurationPage Page { get; private set; }

        /// <summary>
        /// Gets the list of all selected entities in the system
        /// </summary>
        public IList<Guid> SelectedEntities { get; private set; }

        /// <summary>
        /// Initializes an instance of <see cref="AddEntityContextualActionContext"/>
        /// </summary>
        /// <param name="target">The target <see cref="UIElement"/> in which we need to perform the contextual action</param>
        /// <param name="page">The selected <see cref="IConfigurationPage"/> in the system</param>
        /// <param name="selectedEntities">The selected entities as <see cref="IList{Guid}"/></param>
        public AddEntityContextualActionContext(UIElement target, IConfigurationPage page, IList<Guid> selectedEntities) : base(target)
        {
            // The page and list references are kept as passed, not copied, so later changes by the
            // caller to the list show through this context.
            Page = page;
            // No null check: an empty or null selection reaches the contextual actions unchanged.
            SelectedEntities = selectedEntities;
        }
    }
}
