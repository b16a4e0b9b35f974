using System;
using Lantedor.Platform.Interfaces.SystemStatus.Providers;
using Lantedor.Synergis.Common.Interfaces.SystemStatus;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// This plugin loader loads all <see cref="ISystemStatusProvider"/> objects.
    /// </summary>
    public sealed class SystemStatusProvidersLoader : TypeLoader<ISystemStatusProvider>
    {
        /// <summary>
        /// Resolved on first use and then cached; stays null while no workspace or service is
        /// present.
        /// </summary>
        private ISystemStatusService m_systemStatusService = null;

        /// <summary>
        /// The priority of this loader (lower values are loaded first).
        /// </summary>
        public override int Priority
        {
            get
            {
                // Among the last loaders to run, after tasks (1400) and before unit swappers
                // (1800).
                return 1600;
            }
        }

        private ISystemStatusService SystemStatusService
        {
            get
            {
                // A null result is not cached, so later calls try the lookup again once the
                // service exists.
                if (m_systemStatusService == null && Workspace != null)
                {
                    m_systemStatusService = Workspace.Services.Get<ISystemStatusService>();
                }

                return m_systemStatusService;
            }
        }

        /// <summary>
        /// Constructor for the SystemStatusProvidersLoader.
        /// </summary>
        /// <param name="workspace">Workspace instance.</param>
        public SystemStatusProvidersLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <summary>
        /// Loads <see cref="ISystemStatusProvider"/> implementations.
        /// </summary>
        /// <param name="type">The type that will be loaded and registered in the <see cref="ISystemStatusProvider"/>.</param>
        /// <returns>True if the provider has been correctly loaded, false otherwise.</returns>
        protected override bool Load(Type type)
        {
            var hasChanged = false;

            // Without the service the type is silently skipped and false is returned, so nothing
            // is reported as loaded.
            if (SystemStatusService != null)
            {
                SystemStatusService.RegisterProvider(type);
                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Unloads <see cref="ISystemStatusProvider"/> implementations.
        /// </summary>
        /// <param name="type">The type that will be loaded and registered in the <see cref="ISystemStatusProvider"/>.</param>
        /// <returns>True if the provider has been correctly unloaded, false otherwise.</returns>
        protected override bool Unload(Type type)
        {
            var hasChanged = false;

            if (SystemStatusService != null)
            {
                // Unregistration is sent whether or not the type was ever registered here.
                SystemStatusService.UnregisterProvider(type);
                hasChanged = true;
            }

            return hasChanged;
        }
    }
}
