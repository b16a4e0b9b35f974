/*
 * Registers contextual action groups with the workspace's contextual actions service, which
 * ContextualActionsLoader also uses for single actions. The service is looked up once it exists
 * and then cached. Each group is initialized with the workspace before registration, and unloading
 * only unregisters it.
 */
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load the contextual actions of type <see cref="IContextualActionGroup"/>.
    /// </summary>
    public sealed class ContextualActionGroupsLoader : InstanceLoader<IContextualActionGroup>
    {
        /// <summary>
        /// Cached service; while null, each access repeats the workspace lookup.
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
        public ContextualActionGroupsLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <inheritdoc />
        protected override bool Load(IContextualActionGroup instance)
        {
            bool result = false;

            // Returns false when the group is null or the service is not available yet.
            if (instance != null && ContextualActionsService != null)
            {
                // Initialization precedes registration, so the service receives a group that
                // already holds the workspace.
                instance.Initialize(Workspace);
                ContextualActionsService.Register(instance);
                result = true;
            }

            return result;
        }

        /// <inheritdoc />
        protected override bool Unload(IContextualActionGroup instance)
        {
            bool result = false;

            // Mirrors Load's guard; no Initialize counterpart runs on unload.
            if (instance != null && ContextualActionsService != null)
            {
                ContextualActionsService.Unregister(instance);
                result = true;
            }

            return result;
        }
    }
}
