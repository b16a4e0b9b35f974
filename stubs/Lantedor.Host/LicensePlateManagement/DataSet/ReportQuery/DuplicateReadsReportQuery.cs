// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.DuplicateReadsReportQuery (the query of the
// plates read more than once within a distance and a travel time).
using System;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class DuplicateReadsReportQuery : ReportQueryBase
    {
        public DuplicateReadsReportQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }

        /// <summary>The distance, in meters, within which two reads of a plate are duplicates.</summary>
        public double Distance { get; set; }

        /// <summary>The travel time within which two reads of a plate are duplicates.</summary>
        public TimeSpan Time { get; set; }

        /// <summary>Which images of the reads the query brings back.</summary>
        public RetrieveImagesOptions RetrieveImagesOptions { get; set; }
    }
}
