/*
 * Registers single contextual actions with the workspace's contextual actions service, the same
 * service ContextualActionGroupsLoader registers groups with. Instances come from the base
 * loader's Create, which this class overrides only to pass the call through. Each action is
 * initialized with the workspace before registration, and unloading only unregisters it.
 */
using System;

using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load the contextual actions of type <see cref="IContextualAction"/>.
    /// </summary>
    public sealed class ContextualActionsLoader : InstanceLoader<IContextualAction>
    {
        /// <summary>
        /// Cached service; while null, each access retries the workspace lookup.
        /// </summary>
        private IContextualActionsService m_contextualActionsService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 600; }
        }

        private IContextualActionsService ContextualActionsService
        {
            get
            {
                if (m_contextualActionsService == null && Workspace != null)
                {
                    m_contextualActionsService = Workspace.Services.Get<IContextualActionsService>();
                }

                return m_contextualActionsService;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public ContextualActionsLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <inheritdoc />
        protected override IContextualAction Create(Type type)
        {
            // Returns whatever the base loader creates for the type; no extra construction or
            // setup happens here.
            return base.Create(type);
        }

        /// <inheritdoc />
        protected override Boolean Load(IContextualAction instance)
        {
            Boolean result = false;

            // A null action or a missing service makes Load return false without initializing the
            // action.
            if (instance != null && ContextualActionsService != null)
            {
                // Initialization comes before registration, so the action already holds the
                // workspace when the service sees it.
                instance.Initialize(Workspace);
                ContextualActionsService.Register(instance);
                result = true;
            }

            return result;
        }

        /// <inheritdoc />
        protected override Boolean Unload(IContextualAction instance)
        {
            Boolean result = false;

            // Uses the same guard as Load; the action is removed from the service and nothing else
            // is released.
            if (instance != null && ContextualActionsService != null)
            {
                ContextualActionsService.Unregister(instance);
                result = true;
            }

            return result;
        }
    }
}
