namespace Lantedor.Synergis.Windows.Data
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;

    /// <summary>
    /// Base of the client applications that run a workspace.
    /// </summary>
    public abstract class WorkspaceApplication : System.Windows.Application
    {
        /// <summary>
        /// Gets the workspace of the application.
        /// </summary>
        public IWorkspace Workspace { get; protected set; }
    }
}
