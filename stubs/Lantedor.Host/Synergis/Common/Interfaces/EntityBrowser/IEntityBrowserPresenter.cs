// Stand-in for the host platform's presenter of an entity browser (the owner of its items).
namespace Lantedor.Synergis.Common.Interfaces.EntityBrowser
{
    public interface IEntityBrowserPresenter
    {
    }
}
