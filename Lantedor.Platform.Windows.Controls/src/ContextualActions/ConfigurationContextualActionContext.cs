using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Platform.Windows.Data.ContextualActions;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Platform.Windows.Controls.ContextualActions
{
    /// <summary>
    /// Class for the <see cref="IConfigurationContextualActionContext"/>
    /// </summary>
    public sealed class ConfigurationContextualActionContext : ContextualActionContext, IConfigurationContextualActionContext
    {
        /// <summary>
        /// Gets the unique id of the contextual action context
        /// </summary>
        public override Guid Id { get { return ContextualActionContextGuids.Configuration; } }

        /// <summary>
        /// Gets the selected configuration page in the system
        /// </summary>
        public IConfigurationPage Page { get; private set; }

        /// <summary>
        /// Gets the list of all selected entities in the system
        /// </summary>
        public IList<Guid> SelectedEntities { get; private set; }

        /// <summary>
        /// Initializes an instance of <see cref="ConfigurationContextualActionContext"/>
        /// </summary>
        /// <param name="target">The target <see cref="UIElement"/> in which we need to perform the contextual action</param>
        /// <param name="page">The selected <see cref="IConfigurationPage"/> in the system</param>
        /// <param name="selectedEntities">The selected entities as <see cref="IList{Guid}"/></param>
        public ConfigurationContextualActionContext(UIElement target, IConfigurationPage page, IList<Guid> selectedEntities) : base(target)
        {
            // The page and list are kept by reference as given, so the caller's later edits to the
            // selection are visible here.
            Page = page;
            // No null check is made, so consumers must handle a null or empty selection.
            SelectedEntities = selectedEntities;
        }
    }
}
