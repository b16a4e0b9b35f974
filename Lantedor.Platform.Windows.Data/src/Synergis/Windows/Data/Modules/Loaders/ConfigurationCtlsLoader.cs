/*
 * Registers configuration tab page types with the configuration service, making one registration
 * for each entity type named in the type's EntityConfigurationAttribute. It works on Type objects
 * rather than instances. The service is fetched from the workspace on first use and cached.
 * Unloading removes the type from the service whatever attributes it carries.
 */
using System;

using Lantedor.Extensions;
using Lantedor.Synergis.Windows.Data.Configurations;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load configuration user controls.
    /// </summary>
    public sealed class ConfigurationCtlsLoader : TypeLoader<IConfigurationTabPage>
    {
        private IConfigurationService m_configurationService;

        /// <inheritdoc />
        public override int Priority
        {
            // Constant priority; ContextualActionsLoader and ContextualActionGroupsLoader report
            // the same 600.
            get { return 600; }
        }

        private IConfigurationService ConfigurationService
        {
            get
            {
                if (m_configurationService == null && Workspace != null)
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
        public ConfigurationCtlsLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <inheritdoc />
        protected override Boolean Load(Type type)
        {
            Boolean result = false;
            EntityConfigurationAttribute attribute;
            // Both the service and the attribute are required, and a type without the attribute
            // returns false. Example: an attribute listing two entity types leads to two
            // RegisterConfigurationControl calls, each with the same control type.
            if (ConfigurationService != null && type.TryGetFirstAttribute<EntityConfigurationAttribute>(out attribute, true))
            {
                foreach (var entityType in attribute.EntityTypes)
                {
                    ConfigurationService.RegisterConfigurationControl(entityType, type);
                }
                // An attribute whose EntityTypes list is empty registers nothing but still counts
                // as loaded.
                result = true;
            }

            return result;
        }

        /// <inheritdoc />
        protected override Boolean Unload(Type type)
        {
            Boolean result = false;

            // Succeeds whenever the service exists, even for a type that Load never registered.
            if (ConfigurationService != null)
            {
                ConfigurationService.UnregisterConfigurationControl(type);
                result = true;
            }

            return result;
        }
    }
}
