// Stand-in for the host platform's adapter through which a custom task supplies its page.
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface ICustomPageAdapter
    {
    }
}
