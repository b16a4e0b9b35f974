using System;

using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Actions;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// Type loader manages ActionConfig ctls.
    /// </summary>
    public sealed class ActionConfigCtlsLoader : TypeLoader<IActionConfigCtl>
    {
        private IActionService m_actionService;

        /// <inheritdoc />
        public override int Priority => 300;

        /// <summary>
        /// The service is resolved on first use and cached. A null result is retried on the next
        /// access.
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
        /// Type loader manages ActionConfig ctls.
        /// </summary>
        /// <param name="workspace"></param>
        public ActionConfigCtlsLoader(Lantedor.Workspace.IWorkspace workspace) : base(workspace)
        {
        }

        /// <summary>
        /// Loading an action config ctl type.
        /// </summary>
        /// <param name="type">Action config ctl type.</param>
        /// <returns></returns>
        protected override bool Load(Type type)
        {
            // The type is registered only when the action service exists. Otherwise the method
            // returns false and the type is not registered.
            bool wasLoaded = false;

            if (ActionService != null)
            {
                ActionService.RegisterActionConfigCtl(type);
                wasLoaded = true;
            }
            return wasLoaded;
        }

        /// <summary>
        /// Unloading ActionConfig ctl.
        /// </summary>
        /// <param name="type">Action config ctl type.</param>
        /// <returns></returns>
        protected override bool Unload(Type type)
        {
            bool wasUnloaded = false;

            // When the service is missing, nothing is unregistered and the method returns false.
            if (ActionService != null)
            {
                ActionService.UnregisterActionConfigCtl(type);
                wasUnloaded = true;
            }
            return wasUnloaded;
        }
    }
}
