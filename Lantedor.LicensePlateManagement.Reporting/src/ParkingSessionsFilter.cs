/*
 * Filter for parking session reports, extending ParkingZoneReportFilter with criteria for session
 * time, duration, state and state reason. Only SpecificOrRangeTime is created by the constructor.
 * The others start null and are serialized as nil elements until they are set.
 */
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using System.Xml.Serialization;

#nullable disable
namespace Lantedor.Synergis.Reporting.AutoVu;

[XmlRoot]
public class ParkingSessionsFilter : ParkingZoneReportFilter
{
  /// <summary>
  /// IsNullable false means a null value is left out of the XML. If this element is absent when
  /// deserializing, the instance created by the constructor remains.
  /// </summary>
  [XmlElement(IsNullable = false)]
  [ReportFilter(13149, true, typeof (SpecificOrRangeTimeFilter), 2)]
  public SpecificOrRangeTimeCriteria SpecificOrRangeTime { get; set; }

  [ReportFilter(13034, false, typeof (DurationFilter), 3)]
  [XmlElement(IsNullable = true)]
  public DurationCriteria Duration { get; set; }

  /// <summary>
  /// The attribute receives an explicit list of SessionState values rather than the whole enum. A
  /// new SessionState member is therefore not in this list unless it is added here, and StateReason
  /// below works the same way.
  /// </summary>
  [ReportFilter(13150, false, typeof (EnumerationFilter), 4, typeof (SessionState), new SessionState[] { SessionState.All, SessionState.InPayment, SessionState.Closing, SessionState.Timeout })]
  [XmlElement(IsNullable = true)]
  public EnumCriteria<SessionState> State { get; set; }

  [ReportFilter(13514, false, typeof (EnumerationFilter), 6, typeof (ParkingSessionEventSubType), new ParkingSessionEventSubType[] { ParkingSessionEventSubType.None, ParkingSessionEventSubType.UserExit, ParkingSessionEventSubType.SystemExit, ParkingSessionEventSubType.BackendExit, ParkingSessionEventSubType.BackendExitCanceled, ParkingSessionEventSubType.BackendExitOrphan, ParkingSessionEventSubType.ForcedExit, ParkingSessionEventSubType.ForcedExitOrphan, ParkingSessionEventSubType.GraceTimeoutTriggered, ParkingSessionEventSubType.SessionTimeoutTriggered, ParkingSessionEventSubType.MaximumCycleTimeTriggered, ParkingSessionEventSubType.OnlineResolution, ParkingSessionEventSubType.OfflineResolution, ParkingSessionEventSubType.UserPayment, ParkingSessionEventSubType.SystemPayment, ParkingSessionEventSubType.EscapeReasonPayment, ParkingSessionEventSubType.SessionExpired, ParkingSessionEventSubType.SessionVoided })]
  [XmlElement(IsNullable = true)]
  public EnumCriteria<ParkingSessionEventSubType> StateReason { get; set; }

  public ParkingSessionsFilter() => this.SpecificOrRangeTime = new SpecificOrRangeTimeCriteria();
}
