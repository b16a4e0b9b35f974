/*
 * Registers each loaded area content command handler with the workspace's area content service and
 * removes it again on unload. The service is looked up through the workspace on first use and then
 * cached. Each handler is initialized with the workspace before it is registered.
 */
using Lantedor.Synergis.Common.Interfaces.Area;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load the <see cref="IAreaContentCommandHandler"/>.
    /// </summary>
    public sealed class AreaContentCommandHandlersLoader : InstanceLoader<IAreaContentCommandHandler>
    {
        /// <summary>
        /// Cached service. It stays null until a lookup finds one, so every access retries the
        /// lookup until then.
        /// </summary>
        private IAreaContentService m_areaContentService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 2000; }
        }

        private IAreaContentService AreaContentService
        {
            get
            {
                if (m_areaContentService == null && Workspace != null)
                {
                    m_areaContentService = Workspace.Services.Get<IAreaContentService>();
                }
                return m_areaContentService;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public AreaContentCommandHandlersLoader(IWorkspace workspace)
            : base(workspace)
        {

        }

        /// <inheritdoc />
        protected override bool Load(IAreaContentCommandHandler instance)
        {
            bool result = false;

            // Returns false and leaves the handler untouched when the handler is null or no area
            // content service can be obtained yet.
            if (instance != null && AreaContentService != null)
            {
                // Initialization comes before registration, so the handler already holds the
                // workspace when the service receives it.
                instance.Initialize(Workspace);
                AreaContentService.RegisterCommandHandler(instance);
                result = true;
            }
            return result;
        }

        /// <inheritdoc />
        protected override bool Unload(IAreaContentCommandHandler instance)
        {
            bool result = false;

            // Uses the same guard as Load; false means nothing was unregistered.
            if (instance != null && AreaContentService != null)
            {
                AreaContentService.UnregisterCommandHandler(instance);
                result = true;
            }
            return result;
        }
    }
}
