/*
 * Base filter for LPR reports. The patroller and event time criteria are stored together in one
 * LprUnitAndTimeCriteria, and the Patrollers and EventTime properties forward to its two parts.
 * That combined object is excluded from XML, so serialization reads and writes its parts through
 * the forwarding properties instead.
 */
using Lantedor.Platform.Reporting.Filters;
using Lantedor.Platform.Maps.Filters;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using System.Xml.Serialization;

#nullable disable
namespace Lantedor.Synergis.Reporting.AutoVu;

[XmlRoot]
public class LprReportFilter : AutoVuReportFilter
{
  [ReportFilter(4691, true, typeof (EntityFilter), typeof (PatrollerLprUnitFilterConfig), 2)]
  [DefaultFilter]
  [ReportFields("SourceEntityGuid")]
  [XmlElement(IsNullable = false)]
  public EntityCriteria Patrollers
  {
    // Reads and writes go straight through to LprUnitAndTime, so it must be non-null whenever they
    // are used. Replacing LprUnitAndTime also changes what Patrollers and EventTime return.
    get => this.LprUnitAndTime.LprUnitCriteria;
    set => this.LprUnitAndTime.LprUnitCriteria = value;
  }

  [ReportFilter(914, true, typeof (DateTimeFilter), 0)]
  [ReportFields("TimeRange")]
  [XmlElement(IsNullable = false)]
  public DateTimeCriteria EventTime
  {
    get => this.LprUnitAndTime.DateTimeCriteria;
    set => this.LprUnitAndTime.DateTimeCriteria = value;
  }

  [XmlIgnore]
  public LprUnitAndTimeCriteria LprUnitAndTime { get; set; }

  [ReportFilter(4365, false, typeof (PlateFilter), "84856A44-10FA-446C-9AFB-8E835A9B3579", true)]
  [ReportFields("LprPlate")]
  [XmlElement(IsNullable = true)]
  public PlateCriteria Plate { get; set; }

  [ReportFilter(150, false, typeof (EntityFilter), EntityType.User, EntityType.UserGroup, EntityFilter.Flags.DefaultOption, WarningMode.DoNotUseForReport)]
  [XmlElement(IsNullable = true)]
  public EntityCriteria Users { get; set; }

  [ReportFilter(4548, false, typeof (LocationFilter), false)]
  [XmlElement(IsNullable = true)]
  public LocationCriteria Regions { get; set; }

  [ReportFilter(7639, false, typeof (DateTimeFilter), "E6180745-1471-451C-8A41-7C38CAAC1C6B", WarningMode.DoNotUseForReport)]
  [XmlElement(IsNullable = true)]
  public DateTimeCriteria ImportedEventTime { get; set; }

  [ReportFilter(6914, false, typeof (IsProtectedCriterionFilter), "18C7A14B-101F-470B-B92A-7DD355B8BFD8")]
  [XmlElement(IsNullable = true)]
  public BooleanCriteria IsProtectedCriterion { get; set; }

  public LprReportFilter()
  {
    // This must run before the next two lines, because their setters write into LprUnitAndTime.
    // XmlSerializer calls this constructor before it sets properties, so deserialized values also
    // land in this object.
    this.LprUnitAndTime = new LprUnitAndTimeCriteria();
    this.Patrollers = new EntityCriteria();
    this.EventTime = new DateTimeCriteria();
  }
}
