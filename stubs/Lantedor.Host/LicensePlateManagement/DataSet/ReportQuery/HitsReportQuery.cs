// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.HitsReportQuery (the query of the licence-plate hits report).
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class HitsReportQuery : ReportQueryBase
    {
        public HitsReportQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }
    }
}
