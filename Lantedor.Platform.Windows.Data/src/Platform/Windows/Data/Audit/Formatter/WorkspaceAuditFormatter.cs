using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Audit;
using Lantedor.Platform.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Data.Audit.Formatter
{
    /// <summary>
    /// Base WorkspaceAuditFormatter.
    /// </summary>
    public abstract class WorkspaceAuditFormatter : AuditFormatter, IWorkspaceAuditFormatter
    {
        /// <summary>
        /// Gets/sets the workspace.
        /// </summary>
        public IWorkspace Workspace { get; set; }
    }
}
