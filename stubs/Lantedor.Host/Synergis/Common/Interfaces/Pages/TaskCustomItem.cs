// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.TaskCustomItem (custom items of a configuration task).

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public enum TaskCustomItem
    {
    }
}
