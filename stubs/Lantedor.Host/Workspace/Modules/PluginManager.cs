// Stand-in for the host workspace's Lantedor.Workspace.Modules.PluginManager (named by a using alias only).
namespace Lantedor.Workspace.Modules
{
    public static class PluginManager
    {
    }
}
