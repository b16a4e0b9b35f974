// Stand-in for the host platform's places a report query can filter reads and hits on.
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters
{
    public enum PositionFilter
    {
        IncludesInTheRegion,
        Spatial,
    }
}
