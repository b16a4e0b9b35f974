using Lantedor.Platform.Maps.Filters;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Reporting.AutoVu.PatternAnalysis
{
    /// <summary>
    /// Report filter for the MultiRegionReadReport
    /// </summary>
    [XmlRoot]
    public class MultiRegionReportFilter : ProxyReportFilter
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiRegionReportFilter" /> class.
        /// </summary>
        public MultiRegionReportFilter()
        {
            // Patrollers, event time and regions start non-null, matching their non-nullable XML
            // elements. Plate and protection stay null, which means no filter.
            Patrollers = new EntityCriteria();
            EventTime = new DateTimeCriteria();
            Regions = new LocationCriteria();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the event time.
        /// </summary>
        /// <value>The event time.</value>
        [XmlElement(IsNullable = false)]
        [ReportFilter(914, true, typeof(DateTimeFilter), 2)]
        public DateTimeCriteria EventTime { get; set; }

        /// <summary>
        /// Gets or sets the is protected criterion. 
        /// </summary>
        /// <value>The is protected criterion.</value>
        [XmlElement(IsNullable = true)]
        [ReportFilter(6914, false, typeof(IsProtectedCriterionFilter))]
        public BooleanCriteria IsProtectedCriterion { get; set; }

        /// <summary>
        /// Gets or sets the patrollers.
        /// </summary>
        /// <value>The patroller criterion.</value>
        [XmlElement(IsNullable = false)]
        [DefaultFilter]
        [ReportFilter(4691, true, typeof(EntityFilter), typeof(PatrollerLprUnitFilterConfig))]
        public EntityCriteria Patrollers { get; set; }

        /// <summary>
        /// Gets or sets the plate.
        /// </summary>
        /// <value>The plate.</value>
        [XmlElement(IsNullable = true)]
        [ReportFilter(4365, false, typeof(PlateFilter), true)]
        public PlateCriteria Plate { get; set; }

        /// <summary>
        /// Each selected region becomes its own query. Only plates read in all of them are
        /// reported, so more regions can only narrow the result.
        /// </summary>
        [XmlElement(IsNullable = false)]
        [ReportFilter(4548, true, typeof(LocationFilter), false)]
        public LocationCriteria Regions { get; set; }

        #endregion
    }
}
