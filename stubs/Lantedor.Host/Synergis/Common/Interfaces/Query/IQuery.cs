// Stand-in for the host platform's query contract (a query a search or report runs against the directory).
namespace Lantedor.Synergis.Common.Interfaces.Query
{
    public interface IQuery
    {
    }
}
