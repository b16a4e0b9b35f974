// Stand-in for the host workspace's names of its built-in options pages (each page's key in the options).
namespace Lantedor.Workspace.Options
{
    public static class BuiltInOptionsExtensions
    {
        public const string Visuals = "Visuals";
    }
}
