using System;
using System.Windows;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Workspace.Commands;

namespace Lantedor.Platform.Windows.Controls.ContextualActions
{
    /// <summary>
    /// Base abstract class for the contextual action context
    /// </summary>
    public abstract class ContextualActionContext : IContextualActionContext
    {
        /// <summary>
        /// Gets the unique id of the contextual action context
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Gets the target <see cref="UIElement"/>
        /// </summary>
        public UIElement Target { get; private set; }

        /// <summary>
        /// Gets the <see cref="CommandScope"/> which is null by default
        /// </summary>
        public virtual CommandScope? Scope
        {
            // Contexts that do not override this report no command scope; only the entity browser
            // context narrows it.
            get { return null; }
        }

        /// <summary>
        /// Initializes an instance of <see cref="ContextualActionContext"/>
        /// </summary>
        /// <param name="target">The target <see cref="UIElement"/> in which we need to perform the contextual action</param>
        protected ContextualActionContext(UIElement target)
        {
            // Stored as given with no null check, so a context can be built with a null target.
            Target = target;
        }
    }
}
