using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Services;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// This plugin loader loads all <see cref="IUnitSwapper"/> implementations.
    /// </summary>
    public sealed class UnitSwapperLoader : InstanceLoader<IUnitSwapper>
    {
        private IUnitSwapService m_unitSwapService = null;

        /// <summary>
        /// The priority of this loader (lower values are loaded first).
        /// </summary>
        public override int Priority
        {
            get
            {
                // Highest priority shown, so unit swappers are the last of these loaders to run.
                return 1800;
            }
        }

        private IUnitSwapService UnitSwapService
        {
            get
            {
                // Null results are not cached, so the lookup is retried on each access until the
                // service exists.
                if (m_unitSwapService == null && Workspace != null)
                {
                    m_unitSwapService = Workspace.Services.Get<IUnitSwapService>();
                }

                return m_unitSwapService;
            }
        }

        /// <summary>
        /// Constructor for the UnitSwapperLoader.
        /// </summary>
        /// <param name="workspace">Workspace instance.</param>
        public UnitSwapperLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <summary>
        /// Loads an <see cref="IUnitSwapper"/> in the <see cref="IUnitSwapService"/>.
        /// </summary>
        /// <param name="instance">The <see cref="IUnitSwapper"/> instance to load.</param>
        /// <returns><value>true</value> if the unit swapper was loaded in the <see cref="IUnitSwapService"/>.</returns>
        protected override bool Load(IUnitSwapper instance)
        {
            var hasChanged = false;
            // A null instance or missing service reports false and registers nothing.
            if (instance != null && UnitSwapService != null)
            {
                UnitSwapService.RegisterUnitSwapper(instance);
                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Unloads an <see cref="IUnitSwapper"/> in the <see cref="IUnitSwapService"/>.
        /// </summary>
        /// <param name="instance">The <see cref="IUnitSwapper"/> instance to unload.</param>
        /// <returns><value>true</value> if the unit swapper was unloaded from the <see cref="IUnitSwapService"/>.</returns>
        protected override bool Unload(IUnitSwapper instance)
        {
            var hasChanged = false;
            // Unregistration is sent whether or not this instance was registered before.
            if (instance != null && UnitSwapService != null)
            {
                UnitSwapService.UnregisterUnitSwapper(instance);
                hasChanged = true;
            }

            return hasChanged;
        }
    }
}
