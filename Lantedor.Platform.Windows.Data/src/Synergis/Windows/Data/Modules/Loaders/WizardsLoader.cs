using System;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Synergis.Windows.Data.Wizards;
using Lantedor.Windows.Controls.Wizards;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// This plugin loader loads all <see cref="IWizardStateMachine"/> objects.
    /// </summary>
    public sealed class WizardsLoader : TypeLoader<IWizardStateMachine>
    {
        private IConfigurationService m_configurationService = null;

        /// <summary>
        /// The priority of this loader (lower values are loaded first).
        /// </summary>
        public override int Priority
        {
            get
            {
                // Runs after copy-config providers (700) and drill-downs (800).
                return 900;
            }
        }

        private IConfigurationService ConfigurationService
        {
            get
            {
                // Null results are not cached, so the service is requested again on each access
                // until found.
                if (m_configurationService == null && Workspace != null)
                {
                    m_configurationService = Workspace.Services.Get<IConfigurationService>();
                }

                return m_configurationService;
            }
        }

        /// <summary>
        /// Constructor for the WizardsLoader.
        /// </summary>
        /// <param name="workspace">Workspace instance.</param>
        public WizardsLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <summary>
        /// Loads an <see cref="IWizardStateMachine"/> in the ConfigurationService.
        /// </summary>
        /// <param name="type">The State machine type to load.</param>
        /// <returns><value>true</value> if the state machine was loaded in the ConfigurationService.</returns>
        protected override bool Load(Type type)
        {
            var hasChanged = false;

            // Types lacking an EntityWizardAttribute are skipped and give false.
            if (ConfigurationService != null && type.TryGetFirstAttribute<EntityWizardAttribute>(out var attribute))
            {
                // Custom entity wizards are keyed by the custom entity type; all others by the
                // entity type alone.
                if (attribute.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.CustomEntityInstance)
                {
                    ConfigurationService.RegisterCustomEntityWizard(attribute.CustomEntityType, type);
                }
                else
                {
                    ConfigurationService.RegisterEntityWizard(attribute.EntityType, type);
                }

                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Unloads an <see cref="IWizardStateMachine"/> from the ConfigurationService.
        /// </summary>
        /// <param name="type">The State machine type to unload.</param>
        /// <returns><value>true</value> if the state machine was unloaded from the ConfigurationService.</returns>
        protected override bool Unload(Type type)
        {
            var hasChanged = false;

            if (ConfigurationService != null)
            {
                // Unregistration is by type only and needs no attribute, so it runs for any type
                // passed in.
                ConfigurationService.UnregisterWizard(type);
                hasChanged = true;
            }

            return hasChanged;
        }
    }
}
