// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Services.ISearchFilter: the filters a search provider offers.
namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface ISearchFilter
    {
    }
}
