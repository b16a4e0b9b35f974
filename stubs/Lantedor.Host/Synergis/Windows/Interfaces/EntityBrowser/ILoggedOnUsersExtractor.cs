// Stand-in for the host platform's contract of an entity browser view that lists the users logged on.
namespace Lantedor.Synergis.Windows.Interfaces.EntityBrowser
{
    public interface ILoggedOnUsersExtractor
    {
    }
}
