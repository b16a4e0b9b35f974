// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReadsReportQuery (the query of the licence-plate reads report).
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class ReadsReportQuery : ReportQueryBase
    {
        public ReadsReportQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }
    }
}
