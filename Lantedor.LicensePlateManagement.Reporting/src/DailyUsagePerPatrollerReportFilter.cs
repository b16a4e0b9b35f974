using System.Xml.Serialization;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Reporting.Filters;


namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// The filter is serialized, so its property names form part of the saved format.
    /// </summary>
    [XmlRoot]
    public class DailyUsagePerPatrollerReportFilter : AutoVuStatsReportFilter
    {
        private const int DateText = 685;
        private const int PatrollerText = 4235;

        /// <summary>
        /// Initializes a new instance of the <see cref="DailyUsagePerPatrollerReportFilter"/> class.
        /// </summary>
        public DailyUsagePerPatrollerReportFilter()
        {
            // Both criteria are created up front because serialization does not allow nulls and
            // Execute reads the patroller directly.
            Patroller = new EntityCriteria();
            DateRange = new DateTimeCriteria();
        }

        [XmlElement(IsNullable = false)]
        [ReportFilter(DateText, true, typeof(DateTimeFilter), typeof(DaysOnlyDateTimeFilterConfig))]
        public DateTimeCriteria DateRange { get; set; }

        [XmlElement(IsNullable = false)]
        [ReportFilter(PatrollerText, true, typeof(EntityFilter), 0, typeof(PatrollerFilterConfig))]
        public EntityCriteria Patroller { get; set; }

        /// <summary>
        /// The date filter is limited to whole days because the report groups its data by day.
        /// </summary>
        private sealed class DaysOnlyDateTimeFilterConfig : DateTimeFilterConfig
        {
            /// <summary>
            /// Gets a value indicating whether the DateTimeFilter must use a day mode or a time mode.
            /// </summary>
            /// <value><c>true</c> if the filter must be a day filter; otherwise, <c>false</c> if it must be a time filter.</value>
            public override bool IsDayFilter => true;
        }
    }
}
