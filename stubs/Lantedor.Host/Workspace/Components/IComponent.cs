// Stand-in for the host workspace's component contract (what plug-ins register in the workspace's components, by kind).
namespace Lantedor.Workspace.Components
{
    public interface IComponent
    {
    }
}
