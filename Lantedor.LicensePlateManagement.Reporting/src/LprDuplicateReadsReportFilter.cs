using System.Xml.Serialization;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Reporting.Filters;
using Lantedor.Platform.Maps.Filters;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using TimeRange = Lantedor.Sentinel.Reporting.Controls.PatrollerUnits.DateTimeFilter.TimeRange;
using EntityType = Lantedor.Synergis.Common.Enumerations.EntityType;
using WarningMode = Lantedor.Synergis.Common.Interfaces.Reporting.WarningMode;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Defines the filter for the AutoVu LPR duplicate reads report.
    /// </summary>
    [XmlRoot]
    public class LprDuplicateReadsReportFilter : AutoVuReportFilter
    {
        /// <summary>
        /// LprUnitAndTime must be created first, because Patrollers and EventTime store their
        /// values in it and would throw on a null instance. XML deserialization also goes through
        /// this constructor, so their setters find it ready.
        /// </summary>
        public LprDuplicateReadsReportFilter()
        {
            LprUnitAndTime = new LprUnitAndTimeCriteria();
            Patrollers = new EntityCriteria();
            EventTime = new DateTimeCriteria();
        }

        /// <summary>
        /// Gets or sets the patroller LPR unit.
        /// </summary>
        [XmlElement(IsNullable = false)]
        [DefaultFilter]
        [Platform.Reporting.Filters.ReportFields("SourceEntityGuid")]
        [ReportFilter(4691, true, typeof(EntityFilter), new object[] { typeof(PatrollerLprUnitFilterConfig) })]
        public EntityCriteria Patrollers
        {
            // This property has no backing field of its own. Because LprUnitAndTime is ignored by
            // XML serialization, the unit selection is saved and loaded only through this
            // property.
            get => LprUnitAndTime.LprUnitCriteria;
            set => LprUnitAndTime.LprUnitCriteria = value;
        }

        /// <summary>
        /// Gets or sets the event time.
        /// </summary>
        [XmlElement(IsNullable = false)]
        [ReportFilter(914, true, typeof(DateTimeFilter), (byte)TimeRange.PastMonth)]
        [Platform.Reporting.Filters.ReportFields(nameof(Globals.TimeRange))]
        public DateTimeCriteria EventTime
        {
            // Like Patrollers, this reads and writes the shared LprUnitAndTime object. Replacing
            // that object therefore also replaces the event time.
            get => LprUnitAndTime.DateTimeCriteria;
            set => LprUnitAndTime.DateTimeCriteria = value;
        }

        /// <summary>
        /// Gets or sets the plate.
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(4365, false, typeof(PlateFilter), "84856A44-10FA-446C-9AFB-8E835A9B3579", true)]
        [Platform.Reporting.Filters.ReportFields("LprPlate")]
        public PlateCriteria Plate { get; set; }

        /// <summary>
        /// Gets or sets the users.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public EntityCriteria Users { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(4711, false, typeof(StringFilter), "55AE6B43-BC12-4ED9-9AD6-91483764B394", typeof(PlateFilterConfig))]
        public StringCriteria State { get; set; }

        /// <summary>
        /// Gets or sets the regions.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public LocationCriteria Regions { get; set; }

        /// <summary>
        /// Gets or sets the imported event time.
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(7639, false, typeof(DateTimeFilter), "E6180745-1471-451C-8A41-7C38CAAC1C6B", WarningMode.WarningIfNotMatched)]
        public DateTimeCriteria ImportedEventTime { get; set; }

        /// <summary>
        /// Gets or sets the duplicate plate criteria.
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(8874, true, typeof(DuplicatePlateFilter))]
        public DuplicatePlateCriteria DuplicatePlate { get; set; } = new();

        [XmlElement(IsNullable = true)]
        public BooleanCriteria IsProtectedCriterion { get; set; }

        /// <summary>
        /// Gets or sets patrollers, time, and lpr unit filters.
        /// </summary>
        [XmlIgnore]
        public LprUnitAndTimeCriteria LprUnitAndTime { get; set; }
    }
}
