// Stand-in for the host platform's unit configuration page that is given the Config Tool workspace.
namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public interface IWorkspaceUnitConfigUI
    {
        void SetWorkspace(IWorkspace workspace);
    }
}
