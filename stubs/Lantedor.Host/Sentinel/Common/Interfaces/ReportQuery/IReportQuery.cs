// Stand-in for the host platform's report query.
namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    public interface IReportQuery
    {
    }
}
