/*
 * Hands each loaded area widget extension to the workspace's area widget service, which is cached
 * after its first successful lookup. Loading initializes the service itself, then the extension,
 * both with the workspace, and only then registers the extension. Unloading only unregisters it
 * and initializes nothing.
 */
using Lantedor.Synergis.Common.Interfaces.Area;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load the <see cref="IAreaWidgetExtension"/>.
    /// </summary>
    public sealed class AreaWidgetExtensionsLoader : InstanceLoader<IAreaWidgetExtension>
    {
        /// <summary>
        /// Cached service; while it is null, each access repeats the workspace lookup.
        /// </summary>
        private IAreaWidgetService m_areaWidgetService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 1900; }
        }

        private IAreaWidgetService AreaWidgetService
        {
            get
            {
                if (m_areaWidgetService == null && Workspace != null)
                {
                    m_areaWidgetService = Workspace.Services.Get<IAreaWidgetService>();
                }
                return m_areaWidgetService;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public AreaWidgetExtensionsLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <inheritdoc/>
        protected override bool Load(IAreaWidgetExtension instance)
        {
            bool result = false;

            // A null extension or a missing service makes Load return false before either
            // Initialize call runs.
            if (instance != null && AreaWidgetService != null)
            {
                // Runs on every successful extension load, so the service receives one Initialize
                // call per loaded extension, not one in total.
                AreaWidgetService.Initialize(Workspace); // Initialize the workspace extension

                instance.Initialize(Workspace);          // Initialize the AreaWidgetExtension

                // Registration comes last, after both the service and the extension have been
                // given the workspace.
                AreaWidgetService.RegisterAreaWidgetExtension(instance);
                result = true;
            }
            return result;
        }

        /// <inheritdoc/>
        protected override bool Unload(IAreaWidgetExtension instance)
        {
            bool result = false;

            // Returns false when the extension is null or the service is unavailable; otherwise
            // the extension is unregistered and true is returned.
            if (instance != null && AreaWidgetService != null)
            {
                AreaWidgetService.UnregisterAreaWidgetExtension(instance);
                result = true;
            }
            return result;
        }
    }
}
