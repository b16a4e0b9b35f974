// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.SubTask (sub-tasks of configuration tasks that are not entity types).

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public enum SubTask
    {
        None
    }
}
