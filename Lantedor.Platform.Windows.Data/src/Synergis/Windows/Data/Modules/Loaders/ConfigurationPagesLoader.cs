using System;

using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Windows.Data.Interfaces;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// Type loader for configuration pages.
    /// </summary>
    public sealed class ConfigurationPagesLoader : TypeLoader<IConfigurationPage>
    {
        private IConfigurationService m_configurationService;

        /// <inheritdoc />
        public override int Priority => 400;

        private IConfigurationService ConfigurationService
        {
            get
            {
                // The lookup waits until the workspace is initialized. Before that, the property
                // stays null and load calls return false.
                if (m_configurationService == null && Workspace != null && Workspace.IsInitialized)
                {
                    m_configurationService = Workspace.Services.Get<IConfigurationService>();
                }

                return m_configurationService;
            }
        }

        /// <summary>
        /// ConfigurationPagesLoader constructor.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public ConfigurationPagesLoader(Lantedor.Workspace.IWorkspace workspace) : base(workspace)
        {
        }

        /// <summary>
        /// Loading a configuration page type.
        /// </summary>
        /// <param name="type">Configuration page type.</param>
        /// <returns></returns>
        protected override bool Load(Type type)
        {
            bool load = false;

            // The page type is only registered once the configuration service resolves. Otherwise
            // the method returns false.
            if (ConfigurationService != null)
            {
                ConfigurationService.RegisterConfigurationPage(type);
                load = true;
            }

            return load;
        }

        /// <summary>
        /// Unloading a configuration page type.
        /// </summary>
        /// <param name="type">Configuration page type.</param>
        /// <returns></returns>
        protected override bool Unload(Type type)
        {
            bool unload = false;

            // The method returns false without unregistering if the configuration service is
            // unavailable.
            if (ConfigurationService != null)
            {
                ConfigurationService.UnregisterConfigurationPage(type);
                unload = true;
            }

            return unload;
        }
    }
}
