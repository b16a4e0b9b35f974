// Stand-in for the host platform's contract of an audit formatter that is handed the workspace.
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Interfaces.Workspace
{
    public interface IWorkspaceAuditFormatter
    {
        IWorkspace Workspace { get; set; }
    }
}
