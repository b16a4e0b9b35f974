using System;

using Lantedor.Platform.Interfaces.Events;
using Lantedor.Sentinel.Common.Interfaces.Services;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// Type loader manages OutputTrigger ctls.
    /// </summary>
    public sealed class ConditionalTriggerCtlsLoader : TypeLoader<IConditionalTriggerControl>
    {
        private IActionService m_actionService;

        /// <inheritdoc />
        public override int Priority => 301;

        /// <summary>
        /// The service is resolved lazily and cached once found.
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
        /// Type loader manages ConditionalTrigger ctls.
        /// </summary>
        /// <param name="workspace"></param>
        public ConditionalTriggerCtlsLoader(Lantedor.Workspace.IWorkspace workspace) : base(workspace)
        {
        }

        /// <summary>
        /// Loading a conditional trigger ctl type.
        /// </summary>
        /// <param name="type">Conditional trigger ctl type.</param>
        /// <returns></returns>
        protected override bool Load(Type type)
        {
            // Returns false without registering when the action service is not yet available, so
            // the type is not counted as loaded.
            bool wasLoaded = false;

            if (ActionService != null)
            {
                ActionService.RegisterConditionalTriggerCtl(type);
                wasLoaded = true;
            }
            return wasLoaded;
        }

        /// <summary>
        /// Unloading condition trigger ctl.
        /// </summary>
        /// <param name="type">Conditional trigger ctl type.</param>
        /// <returns></returns>
        protected override bool Unload(Type type)
        {
            bool wasUnloaded = false;

            // An unload reports false when the service is unavailable. No unregister call is made
            // then.
            if (ActionService != null)
            {
                ActionService.UnregisterConditionalTriggerCtl(type);
                wasUnloaded = true;
            }
            return wasUnloaded;
        }
    }
}
