// Stand-in for the host workspace's plug-in module contract (Lantedor.Workspace.Modules.IModule).
namespace Lantedor.Workspace.Modules
{
    public interface IModule
    {
    }
}
