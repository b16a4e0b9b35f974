using Lantedor.Synergis.Windows.Data.Interfaces;

using Epsilon = Lantedor.Epsilon.Common.Interfaces;
using IWorkspace = Lantedor.Workspace.IWorkspace;

namespace Lantedor.Synergis.Windows.Data.Modules
{
    /// <summary>
    /// Base class for a twofold Module Loader.
    ///  * A loader manages plugins and the types they expose.
    ///  For instance, a loader will try loading all plugins implementing IMyInterface interface and load all plugins
    ///  instantiating MyClass.
    ///  * A loader also manages instances of a the specified type.
    ///  For instance, the previous loader will scan all plugins and will look for the ones implementing the IMyInterface
    ///  interface. For all the plugins found, an instance of the IMyInterface interface will be created.
    /// </summary>
    public abstract class Loader : Lantedor.Workspace.Modules.Loader
    {
        /// <summary>
        /// Gets the workspace that the loader is initialized for.
        /// </summary>
        protected Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        private IConfigurationService m_configService;

        /// <summary>
        /// Indicate if remote config is enabled.
        /// </summary>
        public bool IsRemoteConfig
        {
            get
            {
                if (m_configService == null)
                {
                    // The service is resolved lazily and cached once found. While it is missing,
                    // the lookup repeats on every read.
                    m_configService = Workspace.Services.Get<IConfigurationService>();
                }

                bool isRemoteConfig = false;
                // Without a configuration service, remote config reads as false.
                if (m_configService != null)
                {
                    isRemoteConfig = m_configService.RemoteConfig;
                }

                return isRemoteConfig;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">The workspace that initializes the loader.</param>
        protected Loader(IWorkspace workspace) : base(workspace)
        {
            // The workspace must be an Epsilon workspace, or this cast throws during construction.
            Workspace = (Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
        }
    }
}
