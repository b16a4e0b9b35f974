/*
 * Registers event service extenders with the workspace's event service and unregisters them on
 * unload. The service is cached after the first successful lookup. Each extender is initialized
 * with the workspace before it is registered.
 */
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader that loads event service extenders.
    /// </summary>
    public sealed class EventServiceExtendersLoader : InstanceLoader<IEventServiceExtender>
    {
        /// <summary>
        /// Cached service; while null, each access retries the lookup.
        /// </summary>
        private IEventService m_eventService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 1300; }
        }

        private IEventService EventService
        {
            get
            {
                if (m_eventService == null && Workspace != null)
                {
                    m_eventService = Workspace.Services.Get<IEventService>();
                }
                return m_eventService;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public EventServiceExtendersLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <inheritdoc />
        protected override bool Load(IEventServiceExtender instance)
        {
            bool result = false;

            // Only the event service is checked here, and a missing service returns false before
            // the extender is initialized.
            if (EventService != null)
            {
                // The extender receives the workspace before the service registers it.
                instance.Initialize(Workspace);
                EventService.RegisterEventExtender(instance);
                result = true;
            }

            return result;
        }

        /// <inheritdoc />
        protected override bool Unload(IEventServiceExtender instance)
        {
            bool result = false;

            // Unregisters without any counterpart to Initialize.
            if (EventService != null)
            {
                EventService.UnregisterEventExtender(instance);
                result = true;
            }

            return result;
        }
    }
}
