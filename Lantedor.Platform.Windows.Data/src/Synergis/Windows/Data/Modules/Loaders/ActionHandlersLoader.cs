using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// Loader for ActionHandlers.  
    /// </summary>
    public sealed class ActionHandlersLoader : InstanceLoader<IActionHandler>
    {
        private IActionService m_actionService;

        /// <inheritdoc />
        public override int Priority => 200;

        /// <summary>
        /// The action service is resolved lazily and cached. Until it is registered in the
        /// workspace, this returns null.
        /// </summary>
        private IActionService ActionService
        {
            get
            {
                // Get on demand, otherwise the services are null at construction time.
                if (m_actionService == null && Workspace != null)
                {
                    m_actionService = Workspace.Services.Get<IActionService>();
                }
                return m_actionService;
            }
        }

        /// <summary>
        /// Loader for action handlers.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public ActionHandlersLoader(IWorkspace workspace) : base(workspace)
        {
        }

        /// <summary>
        /// Loads a newly instantiated action handler.
        /// </summary>
        /// <param name="instance">Action handler.</param>
        /// <returns></returns>
        protected override bool Load(IActionHandler instance)
        {
            // The handler is initialized with the workspace before it is registered, so it is
            // ready when the service first uses it.
            bool wasLoaded = false;

            // A null instance, a missing workspace or an unavailable service skips both
            // initialization and registration, and the method returns false.
            if (instance != null && Workspace != null && ActionService != null)
            {
                instance.Initialize(Workspace);
                ActionService.RegisterActionHandler(instance);
                wasLoaded = true;
            }

            return wasLoaded;
        }

        /// <summary>
        /// Unloads an action handler instance.
        /// </summary>
        /// <param name="instance">Action handler to unload.</param>
        /// <returns></returns>
        protected override bool Unload(IActionHandler instance)
        {
            bool wasUnloaded = false;

            // Unregistering does not need the workspace. It only needs a non-null instance and the
            // service.
            if (instance != null && ActionService != null)
            {
                ActionService.UnregisterActionHandler(instance);
                wasUnloaded = true;
            }

            return wasUnloaded;
        }
    }
}
