// Stand-in for the host platform's task page whose view a custom task supplies.
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface ICustomPage
    {
    }
}
