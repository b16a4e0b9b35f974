using Lantedor.Platform.Interfaces.Input;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Modules;
using Lantedor.Workspace;

namespace Lantedor.Platform.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// Loader for the <see cref="IInputListener"/> type.
    /// </summary>
    public sealed class InputListenerLoader : InstanceLoader<IInputListener>
    {
        #region Fields

        private IInputDetectionService m_inputDetectionService;

        #endregion

        /// <summary>
        /// Gets a value indicating the priority of the instance to determine the order during the loading of instances. The higher the number, the earlier it is loaded and the lower it is unloaded.
        /// </summary>
        public override int Priority => 1000;

        #region Properties

        /// <summary>
        /// Gets the input detection service.
        /// </summary>
        private IInputDetectionService InputDetectionService
        {
            get
            {
                // Resolved lazily because the workspace may not be set yet; a null result is
                // retried on the next access instead of being cached.
                if (m_inputDetectionService == null && Workspace != null)
                {
                    m_inputDetectionService = Workspace.Services.Get<IInputDetectionService>();
                }

                return m_inputDetectionService;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        public InputListenerLoader(IWorkspace workspace) : base(workspace)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Loads the specified definition.
        /// </summary>
        /// <param name="instance">Instance to load.</param>
        /// <returns>True if the plugin was successfully loaded.</returns>
        protected override bool Load(IInputListener instance)
        {
            bool result = false;

            // Without the input detection service nothing is initialized or registered, and false
            // is returned so the listener is counted as not loaded.
            if (InputDetectionService != null)
            {
                // Initialize runs before registration so the listener already holds the workspace
                // when the service starts routing input to it.
                instance.Initialize(Workspace);
                InputDetectionService.RegisterInputListener(instance);

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Unloads the specified instance.
        /// </summary>
        /// <param name="instance">Instance to unload.</param>
        /// <returns>True if the plugin was successfully unloaded.</returns>
        protected override bool Unload(IInputListener instance)
        {
            bool result = false;

            // Returns false when the service cannot be resolved, so the listener stays registered
            // with no error raised.
            if (InputDetectionService != null)
            {
                InputDetectionService.UnregisterInputListener(instance);

                result = true;
            }

            return result;
        }
        #endregion
    }
}
