// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ZoneOccupationReportQuery (the query of the occupation of parking zones by the patrollers' reads).
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class ZoneOccupationReportQuery : ReportQueryBase
    {
        public ZoneOccupationReportQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }
    }
}
