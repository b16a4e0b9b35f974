using Epsilon = Lantedor.Epsilon.Common.Interfaces;

using IWorkspace = Lantedor.Workspace.IWorkspace;

namespace Lantedor.Synergis.Windows.Data.Modules
{
    /// <summary>
    /// Base class for an instance Loader.
    /// An instance loader manages plugin instances and the objects they are exposing.  
    /// </summary>
    /// <typeparam name="T">The specified type of the objects exposed by the plugins.</typeparam>
    public abstract class InstanceLoader<T> : Lantedor.Workspace.Modules.Loaders.InstanceLoader<T>
        where T : class
    {
        /// <summary>
        /// Gets the workspace that the loader is initialized for.
        /// </summary>
        protected Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">The workspace that initializes the loader.</param>
        protected InstanceLoader(IWorkspace workspace) : base(workspace)
        {
            // The cast throws InvalidCastException unless the workspace is an Epsilon workspace.
            Workspace = (Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
        }
    }
}
