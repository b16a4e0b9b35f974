/*
 * Registers each loaded content builder extension with the tile content builder service obtained
 * from the workspace. The service reference is cached after the first successful lookup. Each
 * extension is initialized with the workspace before it is registered, and unloading only
 * unregisters it.
 */
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load the content builders.
    /// </summary>
    public sealed class ContentBuildersLoader : InstanceLoader<IContentBuilderExtension>
    {
        /// <summary>
        /// Cached service; while null, each access asks the workspace again.
        /// </summary>
        private ITileContentBuilderService m_tileContentBuilderService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 1000; }
        }

        private ITileContentBuilderService TileContentBuilderService
        {
            get
            {
                if (m_tileContentBuilderService == null && Workspace != null)
                {
                    m_tileContentBuilderService = Workspace.Services.Get<ITileContentBuilderService>();
                }

                return m_tileContentBuilderService;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public ContentBuildersLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <inheritdoc />
        protected override bool Load(IContentBuilderExtension instance)
        {
            bool result = false;

            // A null extension or a missing service returns false without initializing anything.
            if (instance != null && TileContentBuilderService != null)
            {
                // Initialized first so that the extension holds the workspace by the time the
                // service registers it.
                instance.Initialize(Workspace);   // Initialize the workspace extension
                TileContentBuilderService.Register(instance);
                result = true;
            }

            return result;
        }

        /// <inheritdoc />
        protected override bool Unload(IContentBuilderExtension instance)
        {
            bool result = false;

            // Uses the same guard as Load; the extension is unregistered but not disposed here.
            if (instance != null && TileContentBuilderService != null)
            {
                TileContentBuilderService.Unregister(instance);
                result = true;
            }

            return result;
        }
    }
}
