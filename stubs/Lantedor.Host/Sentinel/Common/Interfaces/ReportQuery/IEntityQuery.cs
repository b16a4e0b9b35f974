// Stand-in for the host platform's entity query contract (a report's query of entities).
namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    public interface IEntityQuery
    {
    }
}
