/*
 * Holds the time condition for a filter that is either one specific instant or a time span, with
 * IsSpecificTime choosing which half applies. Both halves are kept side by side, so switching
 * modes keeps the other half's settings. GetSummary hands off to whichever half is active.
 */
using Lantedor;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.Criterias;
using System.Xml.Serialization;
using RelativeTimeUnit = Lantedor.Platform.RelativeTimeUnit;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
	[XmlRoot]
	public sealed class SpecificOrRangeTimeCriteria : Criteria
	{
		[XmlAttribute]
		public bool IsSpecificTime { get; set; }

		[XmlElement]
		public SpecificTimeCriteria SpecificTime { get; set; }

		[XmlElement]
		public DateTimeCriteria TimeRange { get; set; }

		public SpecificOrRangeTimeCriteria()
		{
			// A new criteria starts in range mode, with a relative span of one day and a
			// SpecificTimeCriteria set to "now".
			TimeRange = new DateTimeCriteria(1, RelativeTimeUnit.Days);
			SpecificTime = new SpecificTimeCriteria();
			IsSpecificTime = false;
		}

		/// <summary>
		/// The copy shares the same TimeRange and SpecificTime objects as the source, so a change
		/// made through one is seen through the other; a null source throws NullReferenceException.
		/// </summary>
		public SpecificOrRangeTimeCriteria(SpecificOrRangeTimeCriteria value)
		{
			TimeRange = value.TimeRange;
			SpecificTime = value.SpecificTime;
			IsSpecificTime = value.IsSpecificTime;
		}

		/// <summary>
		/// The summary comes entirely from the active half, chosen by IsSpecificTime.
		/// </summary>
		public override CriteriaSummary GetSummary(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy)
		{
			if (!IsSpecificTime)
			{
				return ((Criteria)TimeRange).GetSummary(proxy);
			}
			return SpecificTime.GetSummary(proxy);
		}
	}
}
