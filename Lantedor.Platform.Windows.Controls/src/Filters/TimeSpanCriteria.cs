using System;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Criterias;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// TimeSpan Criteria
    /// </summary>
    [System.Xml.Serialization.XmlRoot]
    public sealed class TimeSpanCriteria : Criteria
    {
        #region Members

        /// <summary>
        /// Used as the start date when subtracting the relative span would fall outside the
        /// DateTime range.
        /// </summary>
        private static readonly DateTime ReportQueryContextMinDate = new DateTime(1800, 1, 1);

        #endregion

        #region Properties

        [System.Xml.Serialization.XmlAttribute]
        public int Quanta { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public RelativeTimeUnit TimeUnit { get; set; }

        /// <summary>
        /// Default Constructor for serializer
        /// </summary>
        public TimeSpanCriteria()
        {
            Quanta = 1;
            TimeUnit = RelativeTimeUnit.Days;
        }

        /// <summary>
        /// Constructor with more information
        /// </summary>
        public TimeSpanCriteria(int quanta, RelativeTimeUnit timeUnit)
        {
            Quanta = quanta;
            TimeUnit = timeUnit;
        }

        #endregion

        /// <summary>
        /// Initializes this criteria instance from a flat collection of fields.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="value">The value.</param>
        /// <param name="fields">The fields.</param>
        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            base.InitializeFromFields(proxy, fieldName, value, fields);
            // For any value that is not a TimeSpan, Quanta and TimeUnit keep their current values.
            if (!(value is TimeSpan))
            {
                return;
            }

            var timeSpan = (TimeSpan) value;
            // Rounds down to whole units, using 365-day years and 31-day months. For example, 400
            // days becomes 1 year and 62 days becomes 2 months.
            if (timeSpan.TotalDays >= 365) // Try take the whole quantas number, loses some precision.
            {
                Quanta = (int) (timeSpan.TotalDays/365f);
                TimeUnit = RelativeTimeUnit.Years;
                return;
            }

            if (timeSpan.TotalDays >= 31)
            {
                Quanta = (int) (timeSpan.TotalDays/31f);
                TimeUnit = RelativeTimeUnit.Months;
                return;
            }

            if (timeSpan.TotalDays >= 1)
            {
                Quanta = (int) (timeSpan.TotalDays);
                TimeUnit = RelativeTimeUnit.Days;
                return;
            }

            // Below one day, a span of exactly 1 hour or minute fails these strict comparisons and
            // moves to the next smaller unit. A span under 1 second leaves the defaults unchanged.
            if (timeSpan.TotalHours > 1)
            {
                Quanta = (int) (timeSpan.TotalHours);
                TimeUnit = RelativeTimeUnit.Hours;
                return;
            }

            if (timeSpan.TotalMinutes > 1)
            {
                Quanta = (int) (timeSpan.TotalMinutes);
                TimeUnit = RelativeTimeUnit.Minutes;
                return;
            }

            if (timeSpan.TotalSeconds >= 1)
            {
                Quanta = (int) (timeSpan.TotalSeconds);
                TimeUnit = RelativeTimeUnit.Seconds;
            }
        }

        /// <summary>
        /// Convert the time unit and quantas to a correct time span with the preserved time unit.
        /// </summary>
        /// <param name="criteria">Criteria.</param>
        /// <returns>Time span.</returns>
        public static TimeSpan GetTimeSpan(TimeSpanCriteria criteria)
        {
            if (criteria == null)
            {
                return TimeSpan.Zero;
            }

            // The result depends on the current UTC time, because calendar units such as months
            // differ in length. It is measured back from now.
            var end = DateTime.UtcNow;
            var start = ReportQueryContextMinDate;

            try
            {
                // If this throws, the start stays at the minimum date, so the span becomes
                // everything since 1800.
                start = TimeHelper.Substract(end, criteria.TimeUnit, criteria.Quanta);
            }
            catch (ArgumentOutOfRangeException) // DateTime overflow protection.
            {
            }

            return end - start;
        }

        /// <summary>Gets the summary. </summary>
        /// <param name="proxy">The proxy.</param>
        /// <returns>String going to be displayed to the client.</returns>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            string unitString = RelativeTimeUnitToStringConverter.Convert(TimeUnit);
            // Produces text such as "Last 3 Days" from the localized format.
            string timeSpanString = string.Format(TLanguage.GetString(15593)/*Last {0} {1}*/, Quanta, unitString);
            return new CriteriaSummary(timeSpanString);
        }
    }
}
