// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReadsHitsStatsPerRuleReportQuery (the query
// of the reads and hits counted per rule or zone).
using System;
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class ReadsHitsStatsPerRuleReportQuery : ReportQueryBase
    {
        public ReadsHitsStatsPerRuleReportQuery(bool useDeviceTimeZone) : base(useDeviceTimeZone)
        {
        }

        /// <summary>The hit types counted (members of the licence-plate contracts' HitType); all when empty.</summary>
        public List<Enum> HitTypes { get; } = new List<Enum>();

        /// <summary>The one reject reason the rejected hits are limited to (null: any).</summary>
        public string RejectReason { get; set; }
    }
}
