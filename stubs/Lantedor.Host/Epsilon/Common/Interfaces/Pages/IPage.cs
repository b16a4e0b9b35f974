// Stand-in for the host platform's page open in a monitor (Lantedor.Epsilon.Common.Interfaces.Pages.IPage).
namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public interface IPage
    {
    }
}
