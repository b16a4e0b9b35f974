// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.DailyUsageReportQuery (the query of the
// patrollers' daily usage).
using System;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class DailyUsageReportQuery : ReportQueryBase
    {
        public DailyUsageReportQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }

        /// <summary>The time zone the days are cut in.</summary>
        public TimeZoneInfo RefTimeZone { get; set; }

        /// <summary>Whether the time range moves with the current time.</summary>
        public bool RelativeTimeRange { get; set; }
    }
}
