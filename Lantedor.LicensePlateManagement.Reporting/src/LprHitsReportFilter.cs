using System.Xml.Serialization;
using Lantedor.FeatureManagement;
using Lantedor.LicensePlateManagement.Common;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    using HitType = Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType;
    using HitUserAction = Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction;
    /// <summary>
    /// Defines the filter for the AutoVu LPR hits report
    /// </summary>
    [XmlRoot]
    public class LprHitsReportFilter : LprReportFilter
    {
        /// <summary>
        /// Gets or sets the rules
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(4239, false, typeof(EntityFilter), 1, new object[] { typeof(EntityBrowserFlatView), EntityType.Hotlist, EntityType.OvertimeRule, EntityType.Permit, EntityType.PermitRestriction, WarningMode.WarningIfNotMatched })]
        public EntityCriteria Rules { get; set; }
        /// <summary>
        /// Gets or sets the hit types to filter the report.
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(4562, false, typeof(EnumerationFilter), "D8D19EA3-05BE-4403-8E4A-EBBD257056B1", new object[] { typeof(HitType) })]
        public EnumCriteria<HitType> HitTypes { get; set; }
        /// <summary>
        /// Gets or sets whether to filter on post-matched hits
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(13094, false, typeof(IsPostMatchedCriterionFilter), "FBB2AA5F-4B10-45DA-A3AC-EDE6AD5EF1EA")]
        public BooleanCriteria IsPostMatchedCriterion { get; set; }
        /// <summary>
        /// Gets or sets a collection of reject reasons to filter the reports
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(4564, false, typeof(RejectReasonFilter), "3D136789-4378-4ED8-9C09-3A4C6FBCF5BC", new object[] { RejectReasonFilter.FilterDisplay.CheckBoxes, RejectReasonFilter.RejectLists.HotlistHit | RejectReasonFilter.RejectLists.OvertimeHit | RejectReasonFilter.RejectLists.PermitHit })]
        public GenericListFilterCriteria<string> RejectReasons { get; set; }
        /// <summary>
        /// Gets or sets a collection of hit-related Metadata to filter the reports
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(3594, false, typeof(HitMetadataFilter), new object[] { MetadataType.HitMetadata })]
        public MetadataCriteria Metadata { get; set; }
        /// <summary>
        /// Gets or sets a collection of actions taken to filter the report.
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(4563, false, typeof(EnumerationFilter), "CB6F9F85-AAFD-49A7-A448-EFA6B590AD33", new object[] { typeof(HitUserAction) })]
        public EnumCriteria<HitUserAction> ActionTakens { get; set; }
        /// <summary>
        /// Gets or sets a collection of custom fields to filter the reports
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(1823, false, typeof(CustomFieldFilter), "92DE14E6-6B70-4EDA-9223-37B55AEF01F8", new object[] { EntityType.AutoVuLPR, EntityType.FixedAutoVuLPR })]
        public CustomFieldCriteria CustomFields { get; set; }

        /// <summary>
        /// Gets or sets the accept reasons
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(7438, false, typeof(AcceptReasonFilter), "DAA77FCB-324B-48E1-99FF-1DF718F69B4A")]
        public AcceptReasonCriteria AcceptReasons { get; set; }

        /// <summary>
        /// Gets or sets the enhanced search criteria
        /// </summary>
        [XmlArray(IsNullable = false)]
        [AssociatedFeatureFlagAttribute(typeof(LicensePlateManagementFeatureFlags.EnhancedSearchReports), nameof(LicensePlateManagementFeatureFlags.EnhancedSearchReports.IsEnhancedSearchReportsEnabled), false)]
        [ReportFilter(17235, false, typeof(EnhancedSearchFilter), 0)]
        public EnhancedCriteria[] EnhancedCriterias { get; set; }

        /// <summary>
        /// Gets or sets the recurrence days filter.
        /// </summary>
        [XmlElement(IsNullable = true)]
        [AssociatedFeatureFlag(typeof(LicensePlateManagementFeatureFlags.RecurrenceDatesFilterInHitsReports), nameof(LicensePlateManagementFeatureFlags.RecurrenceDatesFilterInHitsReports.RecurrenceDatesFilterInHitsReportsEnabled), false)]
        [ReportFilter(201338231, false, typeof(RecurrenceDatesFilter), 0)]
        public RecurrenceDatesCriteria RecurrenceDates { get; set; }

        /// <summary>
        /// Gets or sets the make associated to the vehicle
        /// </summary>
        [XmlElement(IsNullable = true)]
        [AssociatedFeatureFlag(typeof(LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports), nameof(LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports.EnhancedSharpAnalyticsInReportsEnabled), false)]
        [Platform.Reporting.Filters.ReportFields("MD_Vehicle_x0020_Make")]
        [ReportFilter(16648, false, typeof(VehicleMakerFilter))]
        public VehicleMakerCriteria VehicleMake { get; set; }

        /// <summary>
        /// Gets or sets the color associated to the vehicle
        /// </summary>
        [XmlElement(IsNullable = true)]
        [AssociatedFeatureFlag(typeof(LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports), nameof(LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports.EnhancedSharpAnalyticsInReportsEnabled), false)]
        [Platform.Reporting.Filters.ReportFields("MD_Vehicle_x0020_Color")]
        [ReportFilter(16522, false, typeof(VehicleColorFilter))]
        public VehicleColorCriteria VehicleColor { get; set; }

        /// <summary>
        /// Gets or sets the type associated to the vehicle
        /// </summary>
        [XmlElement(IsNullable = true)]
        [AssociatedFeatureFlag(typeof(LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports), nameof(LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports.EnhancedSharpAnalyticsInReportsEnabled), false)]
        [Platform.Reporting.Filters.ReportFields("MD_Vehicle_x0020_Type")]
        [ReportFilter(16523, false, typeof(VehicleTypeFilter))]
        public VehicleTypeCriteria VehicleType { get; set; }
    }
}
