/*
 * Stores a single point in time, either "now" or a user-chosen SpecificTime. It converts that
 * point to UTC for validation and formats it for the summary. GetSelectedTime records the instant
 * it used for "now" in LastNowUtc, and GetSummary shows that recorded instant.
 */
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;
using Lantedor.TimeZone;
using System;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
	/// <summary>
	/// Criteria for the specifictime filter control
	/// </summary>
	[XmlRoot]
	public class SpecificTimeCriteria : Criteria
	{
		[XmlAttribute]
		public bool IsNow { get; set; }

		/// <summary>
		/// LastNowUtc is not serialized, and only GetSelectedTime sets it. Until that call, it
		/// holds default(DateTime).
		/// </summary>
		[XmlIgnore]
		public DateTime LastNowUtc { get; private set; }

		[XmlAttribute]
		public DateTime SpecificTime { get; set; }

		public SpecificTimeCriteria()
		{
			SpecificTime = DateTime.Now;
			IsNow = true;
		}

		public SpecificTimeCriteria(DateTime value, bool isNow)
		{
			SpecificTime = value;
			IsNow = isNow;
		}

		/// <summary>
		/// IsNow returns the current UTC time and remembers it. Otherwise SpecificTime is read as a
		/// time in the user's selected zone, or in the machine's local zone if none is selected,
		/// and converted to UTC.
		/// </summary>
		public DateTime GetSelectedTime(IDatastoreProxy proxy)
		{
			if (IsNow)
			{
				DateTime utcNow = DateTime.UtcNow;
				LastNowUtc = utcNow;
				return utcNow;
			}
			System.TimeZoneInfo selectedTimeZone = proxy.EntityManager.CurrentUser.SelectedTimeZone;
			if (selectedTimeZone != null)
			{
				return TimeZoneUtil.ToUniversalTime(SpecificTime, selectedTimeZone);
			}
			return SpecificTime.ToUniversalTime();
		}

		public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
		{
			// With IsNow, the summary shows the last recorded "now" converted back to the user's
			// zone, not the time of this call.
			return new CriteriaSummary(string.Format(TLanguage.GetString(13322), IsNow ? GetLocalNowTimestamp(proxy) : SpecificTime));
		}

		private DateTime GetLocalNowTimestamp(IDatastoreProxy proxy)
		{
			System.TimeZoneInfo selectedTimeZone = proxy.EntityManager.CurrentUser.SelectedTimeZone;
			if (selectedTimeZone != null)
			{
				return TimeZoneUtil.ToLocalTime(LastNowUtc, selectedTimeZone);
			}
			return LastNowUtc.ToLocalTime();
		}
	}
}
