// Stand-in for the host platform's report query for health statistics (the availability of each entity over a time range).
namespace Lantedor.Sentinel.Common.DataSet.ReportQuery
{
    public class HealthStatisticsReportQuery : ReportQueryBase
    {
    }
}
