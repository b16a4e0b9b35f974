using System;
using Lantedor.Platform.Interfaces.DrillDown;
using Lantedor.Synergis.Windows.Data.DrillsDown;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// This plugin loader loads all <see cref="IDrillDown"/> objects.
    /// </summary>
    public sealed class DrillsDownLoader : TypeLoader<IDrillDown>
    {
        private IConfigurationService m_configurationService = null;

        /// <summary>
        /// The priority of this loader (lower values are loaded first).
        /// </summary>
        public override int Priority
        {
            get
            {
                // Runs after copy-config providers (700) and before wizards (900).
                return 800;
            }
        }

        private IConfigurationService ConfigurationService
        {
            get
            {
                // Null results are not cached, so the lookup repeats until the service becomes
                // available.
                if (m_configurationService == null && Workspace != null)
                {
                    m_configurationService = Workspace.Services.Get<IConfigurationService>();
                }

                return m_configurationService;
            }
        }

        /// <summary>
        /// Constructor for the DrillsDownLoader.
        /// </summary>
        /// <param name="workspace">Workspace instance.</param>
        public DrillsDownLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <summary>
        /// Loads an <see cref="IDrillDown"/> in the ConfigurationService.
        /// </summary>
        /// <param name="type">The DrillDown type to load.</param>
        /// <returns><value>true</value> if the DrillDown was loaded in the ConfigurationService.</returns>
        protected override bool Load(Type type)
        {
            var hasChanged = false;

            // Types without an EntityDrillDownAttribute are skipped and report false.
            if (ConfigurationService != null && type.TryGetFirstAttribute<EntityDrillDownAttribute>(out var attribute))
            {
                // One drill-down type can be registered for several entity types; an empty list
                // still reports true.
                foreach (var entityType in attribute.EntityTypes)
                {
                    ConfigurationService.RegisterEntityDrillDown(entityType, type);
                }

                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Unloads an <see cref="IDrillDown"/> from the ConfigurationService.
        /// </summary>
        /// <param name="type">The DrillDown type to unload.</param>
        /// <returns><value>true</value> if the DrillDown was unloaded from the ConfigurationService.</returns>
        protected override bool Unload(Type type)
        {
            var hasChanged = false;

            if (ConfigurationService != null)
            {
                // A single call removes the type whatever entity types it was registered under.
                ConfigurationService.UnregisterDrillDown(type);
                hasChanged = true;
            }

            return hasChanged;
        }
    }
}
