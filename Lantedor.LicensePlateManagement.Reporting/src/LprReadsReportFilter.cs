/*
 * Holds the criteria a reads report can be filtered by, on top of those inherited from
 * LprReportFilter. Each property is one criterion. It carries a ReportFilter attribute naming the
 * filter type for it, and XML attributes that set how XmlSerializer writes and reads it.
 * Properties marked with AssociatedFeatureFlag are tied to a feature flag type and a property
 * name.
 */
using Lantedor.FeatureManagement;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.Platform.Reporting.Filters;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using System.Xml.Serialization;

#nullable disable
namespace Lantedor.Synergis.Reporting.AutoVu;

[XmlRoot]
public class LprReadsReportFilter : LprReportFilter
{
    /// <summary>
    /// IsNullable true on XmlElement makes XmlSerializer write a null criterion as an empty element
    /// marked xsi:nil instead of leaving it out. Every property in this class works this way except
    /// EnhancedCriterias.
    /// </summary>
    [AssociatedFeatureFlag(typeof (LicensePlateManagementFeatureFlags.RecurrenceDatesFilterInReports), "RecurrenceDatesFilterInReportsEnabled", false)]
    [ReportFilter(201338231, false, typeof (RecurrenceDatesFilter), 0)]
    [XmlElement(IsNullable = true)]
    public RecurrenceDatesCriteria RecurrenceDates { get; set; }

    [ReportFilter(915, false, typeof (EntityFilter), typeof (EntityBrowserFlatView), EntityType.AccessRule, EntityType.IntrusionRule, EntityType.AutomationRule, EntityType.VideoAnalyticsRule, WarningMode.DoNotUseForReport)]
    [XmlElement(IsNullable = true)]
    public EntityCriteria Rules { get; set; }

    [ReportFilter(1823, false, typeof (CustomFieldFilter), "92DE14E6-6B70-4EDA-9223-37B55AEF01F8", EntityType.Patroller, EntityType.CustomEvent)]
    [XmlElement(IsNullable = true)]
    public CustomFieldCriteria CustomFields { get; set; }

    /// <summary>
    /// XmlArray with IsNullable false leaves a null array out of the XML entirely, while an empty
    /// array is written as an empty element. Null and empty therefore come back differently after
    /// deserialization.
    /// </summary>
    [AssociatedFeatureFlag(typeof (LicensePlateManagementFeatureFlags.EnhancedSearchReports), "IsEnhancedSearchReportsEnabled", false)]
    [ReportFilter(17235, false, typeof (EnhancedSearchFilter), 1)]
    [XmlArray(IsNullable = false)]
    public EnhancedCriteria[] EnhancedCriterias { get; set; }

    /// <summary>
    /// VehicleMake, VehicleType and VehicleColor share one feature flag type and property name.
    /// Their ReportFields names use _x0020_, the XML name encoding of a space.
    /// </summary>
    [AssociatedFeatureFlag(typeof (LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports), "EnhancedSharpAnalyticsInReportsEnabled", false)]
    [ReportFilter(16648, false, typeof (VehicleMakerFilter))]
    [ReportFields("MD_Vehicle_x0020_Make")]
    [XmlElement(IsNullable = true)]
    public VehicleMakerCriteria VehicleMake { get; set; }

    [AssociatedFeatureFlag(typeof (LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports), "EnhancedSharpAnalyticsInReportsEnabled", false)]
    [ReportFilter(16523, false, typeof (VehicleTypeFilter))]
    [ReportFields("MD_Vehicle_x0020_Type")]
    [XmlElement(IsNullable = true)]
    public VehicleTypeCriteria VehicleType { get; set; }

    [ReportFilter(3594, false, typeof (MetadataFilter), Lantedor.LicensePlateManagement.Common.Enumerations.MetadataType.Text)]
    [XmlElement(IsNullable = true)]
    public MetadataCriteria Metadata { get; set; }

    [ReportFilter(10908, false, typeof (IsHitCriterionFilter), "F4057E82-0B8C-480E-A991-680974ECB827")]
    [XmlElement(IsNullable = true)]
    public BooleanCriteria IsHitCriterion { get; set; }

    [AssociatedFeatureFlag(typeof (LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports), "EnhancedSharpAnalyticsInReportsEnabled", false)]
    [ReportFilter(16522, false, typeof (VehicleColorFilter))]
    [ReportFields("MD_Vehicle_x0020_Color")]
    [XmlElement(IsNullable = true)]
    public VehicleColorCriteria VehicleColor { get; set; }
}
