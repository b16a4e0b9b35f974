// Stand-in for the host workspace's "Visuals" options page (its name is the page's key).
namespace Lantedor.Workspace.Options
{
    public static class Visuals
    {
    }
}
