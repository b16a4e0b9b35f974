using System;
using Lantedor.Synergis.Common.Interfaces.CopyConfig;
using Lantedor.Synergis.Windows.Data.CopyConfig.Providers;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// This plugin loader loads all <see cref="CopyConfigProviders"/> objects.
    /// </summary>
    public sealed class CopyConfigProvidersLoader : TypeLoader<ICopyConfigProvider>
    {
        private IConfigurationService m_configurationService = null;

        /// <summary>
        /// The priority of this loader (lower values are loaded first).
        /// </summary>
        public override int Priority
        {
            get
            {
                // Lowest priority among the configuration-service loaders, ahead of drill-downs
                // (800) and wizards (900).
                return 700;
            }
        }

        private IConfigurationService ConfigurationService
        {
            get
            {
                // Null results are not cached, so the lookup is retried on each access until the
                // service exists.
                if (m_configurationService == null && Workspace != null)
                {
                    m_configurationService = Workspace.Services.Get<IConfigurationService>();
                }

                return m_configurationService;
            }
        }

        /// <summary>
        /// Constructor for the CopyConfigProvidersLoader.
        /// </summary>
        /// <param name="workspace">Workspace instance.</param>
        public CopyConfigProvidersLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <summary>
        /// Loads an <see cref="CopyConfigProviders"/> in the ConfigurationService.
        /// </summary>
        /// <param name="type">The CopyConfigProvider type to load.</param>
        /// <returns><value>true</value> if the CopyConfigProvider was loaded in the ConfigurationService.</returns>
        protected override bool Load(Type type)
        {
            var hasChanged = false;

            // Types without a CopyConfigProviderAttribute are skipped and report false.
            if (ConfigurationService != null && type.TryGetFirstAttribute<CopyConfigProviderAttribute>(out var attribute))
            {
                // Registered once per entity type listed; an empty list registers nothing but
                // still returns true.
                foreach (var entityType in attribute.EntityTypes)
                {
                    ConfigurationService.RegisterCopyConfigProvider(entityType, type);
                }

                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Unloads an <see cref="ICopyConfigProvider"/> in from the ConfigurationService.
        /// </summary>
        /// <param name="type">The CopyConfigProvider type to unload.</param>
        /// <returns><value>true</value> if the CopyConfigProvider was unloaded from the ConfigurationService.</returns>
        protected override bool Unload(Type type)
        {
            var hasChanged = false;

            if (ConfigurationService != null)
            {
                // Removes the type under every entity type in a single call.
                ConfigurationService.UnregisterCopyConfigProvider(type);
                hasChanged = true;
            }

            return hasChanged;
        }
    }
}
