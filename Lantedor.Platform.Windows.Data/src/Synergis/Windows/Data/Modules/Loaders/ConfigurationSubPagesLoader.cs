/*
 * Registers configuration sub-page types with the configuration service. The entity types come
 * from an EntityConfigurationSubPageAttribute or, failing that, from a
 * CustomConfigurationSubPageAttribute. The service is only looked up once the workspace reports
 * itself initialized, so loads tried earlier return false. Unloading removes the type from the
 * service.
 */
using System;

using Lantedor.Extensions;
using Lantedor.Synergis.Windows.Data.Configurations;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load configuration sub-pages.
    /// </summary>
    public sealed class ConfigurationSubPagesLoader : TypeLoader<IConfigurationTabPage>
    {
        private IConfigurationService m_configurationService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 500; }
        }

        private IConfigurationService ConfigurationService
        {
            get
            {
                // A missing workspace, an uninitialized workspace or a missing service leaves the
                // cache null, and the lookup is retried on the next access.
                if (m_configurationService == null && Workspace != null && Workspace.IsInitialized)
                {
                    m_configurationService = Workspace.Services.Get<IConfigurationService>();
                }
                return m_configurationService;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public ConfigurationSubPagesLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <inheritdoc />
        protected override Boolean Load(Type type)
        {
            Boolean result = false;

            // Without a service neither attribute is inspected, and the type is reported as not
            // loaded.
            if (ConfigurationService != null)
            {
                // Configuration Sub-Page
                EntityConfigurationSubPageAttribute configurationSubPageAttribute;
                // With the standard attribute, the loaded type is the first argument and the
                // attribute's entity types are the second.
                if (type.TryGetFirstAttribute<EntityConfigurationSubPageAttribute>(out configurationSubPageAttribute, true))
                {
                    ConfigurationService.RegisterConfigurationSubPage(type, configurationSubPageAttribute.EntityTypes);
                    result = true;
                }

                // Custom Configuration Tab Page
                CustomConfigurationSubPageAttribute customConfigurationSubPageAttribute;
                // The custom attribute is consulted only when the standard one was not found, so a
                // type carrying both is registered once, through the standard attribute. Here the
                // roles are swapped: the attribute's Item takes the first argument, and the loaded
                // type becomes the only element of the type array.
                if (configurationSubPageAttribute == null && type.TryGetFirstAttribute<CustomConfigurationSubPageAttribute>(out customConfigurationSubPageAttribute, true))
                {
                    ConfigurationService.RegisterConfigurationSubPage(customConfigurationSubPageAttribute.Item, new Type[] { type });
                    result = true;
                }
            }

            return result;
        }

        /// <inheritdoc />
        protected override Boolean Unload(Type type)
        {
            Boolean result = false;

            // Unloading passes only the loaded type, whichever attribute was used to register it.
            if (ConfigurationService != null)
            {
                ConfigurationService.UnregisterConfigurationSubPage(type);
                result = true;
            }

            return result;
        }
    }
}
