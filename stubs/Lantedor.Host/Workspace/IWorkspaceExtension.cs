// Stand-in for the host platform's Lantedor.Workspace.IWorkspaceExtension (not in this tree).
using System;

namespace Lantedor.Workspace
{
    public interface IWorkspaceExtension
    {
        void Initialize(IWorkspace workspace);
    }
}
