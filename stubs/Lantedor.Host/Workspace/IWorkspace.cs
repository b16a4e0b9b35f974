// Stand-in for the host workspace application (Lantedor.Workspace.IWorkspace), as controls are handed it.
namespace Lantedor.Workspace
{
    public interface IWorkspace
    {
    }
}
