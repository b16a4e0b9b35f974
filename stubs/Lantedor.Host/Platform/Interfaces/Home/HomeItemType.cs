// Stand-in for the host platform's kind of a home page item (Lantedor.Platform.Interfaces.Home).
namespace Lantedor.Platform.Interfaces.Home
{
    public enum HomeItemType
    {
        Task,
        Folder,
        UserTask,
        UserFolder,
        Dashboard,
        SubgroupTaskGroup,
        BackButton,
    }
}
