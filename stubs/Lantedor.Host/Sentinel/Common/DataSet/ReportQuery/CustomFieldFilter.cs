// Stand-in for the host platform's custom field condition of a report query (passed on as it is; no member is read).
namespace Lantedor.Sentinel.Common.DataSet.ReportQuery
{
    public class CustomFieldFilter
    {
    }
}
