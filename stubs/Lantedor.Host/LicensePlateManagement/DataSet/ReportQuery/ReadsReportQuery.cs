// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReadsReportQuery (the query of the licence-plate reads report).
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class ReadsReportQuery : ReportQueryBase
    {
        public ReadsReportQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }

        /// <summary>Which images of the reads the query brings back.</summary>
        public RetrieveImagesOptions RetrieveImagesOptions { get; set; }
    }
}
