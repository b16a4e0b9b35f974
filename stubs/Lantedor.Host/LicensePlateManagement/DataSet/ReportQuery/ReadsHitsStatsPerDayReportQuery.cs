// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReadsHitsStatsPerDayReportQuery (the query
// of the reads and hits counted per day).
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class ReadsHitsStatsPerDayReportQuery : ReportQueryBase
    {
        public ReadsHitsStatsPerDayReportQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }

        /// <summary>Whether the time range moves with the current time.</summary>
        public bool RelativeTimeRange { get; set; }

        /// <summary>The hit types counted (members of the licence-plate contracts' HitType); all when empty.</summary>
        public List<Enum> HitTypes { get; } = new List<Enum>();

        /// <summary>The one reject reason the rejected hits are limited to (null: any).</summary>
        public string RejectReason { get; set; }

        public List<ICustomFieldRange> CustomFields { get; } = new List<ICustomFieldRange>();
    }
}
