// Stand-in for the host platform's page that owns a custom page adapter.
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface ICustomAdapterOwningPage
    {
    }
}
