using Epsilon = Lantedor.Epsilon.Common.Interfaces;

using IWorkspace = Lantedor.Workspace.IWorkspace;

namespace Lantedor.Synergis.Windows.Data.Modules
{
    /// <summary>
    /// Base class for a Type Loader.
    /// A type loader manages plugins and the types they expose.
    /// For instance, a loader will try loading all plugins implementing IMyInterface interface and load all plugins
    /// instantiating MyClass.
    /// </summary>
    /// <typeparam name="T">The specified type of objects exposed by the plugins.</typeparam>
    public abstract class TypeLoader<T> : Lantedor.Workspace.Modules.Loaders.TypeLoader<T>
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
        protected TypeLoader(IWorkspace workspace) : base(workspace)
        {
            // The workspace must be an Epsilon workspace, or the cast throws. Derived loaders read
            // services through this property.
            Workspace = (Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
        }
    }
}
