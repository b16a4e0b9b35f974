using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Windows.Data.Modules;
using System;

namespace Lantedor.Platform.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// Loader for the <see cref="IWidget"/> type.
    /// </summary>
    public sealed class WidgetsLoader : TypeLoader<IWidget>
    {
        #region Fields

        private IWidgetService m_widgetService;

        #endregion

        /// <summary>
        /// Gets a value indicating the priority of the instance to determine the order during the loading of instances. The higher the number, the earlier it is loaded and the lower it is unloaded.
        /// </summary>
        public override int Priority => 1600;

        #region Properties

        /// <summary>
        /// Gets the widget service.
        /// </summary>
        private IWidgetService WidgetService
        {
            get
            {
                // Resolved lazily and only cached once found, so a missing workspace or service is
                // looked up again on the next call.
                if (m_widgetService == null && Workspace != null)
                {
                    // The workspace is held through the Epsilon interface, and the cast to the
                    // Lantedor.Workspace interface is what exposes Services; it throws if the
                    // workspace does not implement it.
                    m_widgetService = ((Lantedor.Workspace.IWorkspace)Workspace).Services.Get<IWidgetService>();
                }

                return m_widgetService;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        public WidgetsLoader(IWorkspace workspace) : base(workspace)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the specified definition.
        /// </summary>
        /// <param name="type">Instance to load.</param>
        /// <returns>True if the plugin was successfully loaded.</returns>
        protected override bool Load(Type type)
        {
            bool result = false;

            // The widget type is registered rather than an instance; without the service the load
            // reports false and nothing is registered.
            if (WidgetService != null)
            {
                WidgetService.RegisterWidget(type);

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Unloads the specified instance.
        /// </summary>
        /// <param name="type">Instance to unload.</param>
        /// <returns>True if the plugin was successfully unloaded.</returns>
        protected override bool Unload(Type type)
        {
            bool result = false;

            if (WidgetService != null)
            {
                WidgetService.UnregisterWidget(type);

                result = true;
            }

            return result;
        }

        #endregion
    }
}
