// Stand-in for the host platform's typed data set of the health statistics report query (Lantedor.Sentinel.Common.DataSet.HealthStatisticDataSet).
namespace Lantedor.Sentinel.Common.DataSet
{
    public class HealthStatisticDataSet : System.Data.DataSet
    {
    }
}
