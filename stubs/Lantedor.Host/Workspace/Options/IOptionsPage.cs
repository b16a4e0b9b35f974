// Stand-in for the host workspace's Lantedor.Workspace.Options.IOptionsPage (a page of the options dialog).

namespace Lantedor.Workspace.Options
{
    public interface IOptionsPage
    {
        /// <summary>Reads the page's values from its options.</summary>
        void Load();
    }
}
