/*
 * Holds one date filter in one of two forms, either an absolute range (FromTime/ToTime, each bound
 * switched on by IsFrom/IsTo) or a relative span (Quanta units of TimeUnit before or after now),
 * and stores all of it as XML attributes. The static Flatten methods turn a criteria into a
 * DataRange<DateTime> in UTC for querying, reading the current user's time zone through the proxy.
 * The date variants widen the range to whole days, while the time variants keep exact instants.
 * Any bound that is switched off becomes a fixed sentinel date with an Unlimited operator.
 * GetSummary and GetShortSummary build display text from the same fields.
 */
using System;
using System.Xml.Serialization;

using Lantedor.Sentinel.Common.Interfaces.DatastoreProxy;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Windows.Data.DataRanges;

using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Criterias;

using TimeZoneUtil = Lantedor.TimeZone.TimeZoneUtil;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Criteria Object that represents a filter parameter of type Date
    /// </summary>
    [XmlRoot]
    public sealed class DateTimeCriteria : Criteria
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether the time criteria specifies absolute dates.
        /// </summary>
        [XmlAttribute]
        public bool IsAbsolute { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the time criteria is relative in past or future.
        /// </summary>
        [XmlAttribute]
        public bool IsRelativeInFuture { get; set; }

        /// <summary>
        /// Gets or sets the quanta count.
        /// </summary>
        [XmlAttribute]
        public int Quanta { get; set; }

        /// <summary>
        /// Gets or sets the start of the time range.
        /// </summary>
        [XmlAttribute]
        public DateTime FromTime { get; set; }

        /// <summary>
        /// Gets or sets the end of the time range.
        /// </summary>
        [XmlAttribute]
        public DateTime ToTime { get; set; }


        /// <summary>
        /// Gets or sets a value which indiciates if from date is specified.
        /// </summary>
        [XmlAttribute]
        public bool IsFrom { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the start time part of the start date has been set.
        /// </summary>
        [XmlAttribute]
        public bool IsFromTimeSet { get; set; }


        /// <summary>
        /// Gets or sets a value which indicates if to date is specified.
        /// </summary>
        [XmlAttribute]
        public bool IsTo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the end time part of the end date has been set.
        /// </summary>
        [XmlAttribute]
        public bool IsToTimeSet { get; set; }


        /// <summary>
        /// Gets or sets the time unit (days, months etc).
        /// </summary>
        [XmlAttribute]
        public RelativeTimeUnit TimeUnit { get; set; }

        #endregion Public Properties

        #region Constructors
        
        /// <summary>Initializes a new instance of the <see cref="DateTimeCriteria" /> class.</summary>
        public DateTimeCriteria()
        {
            // IsAbsolute keeps its default of false, so a blank or freshly deserialized instance
            // is a relative filter of one day rather than a zero-length one.
            this.Quanta = 1;
            this.TimeUnit = RelativeTimeUnit.Day;
        }

        /// <summary>Initializes a new instance of the <see cref="DateTimeCriteria" /> class.</summary>
        /// <param name="fromTime">From time.</param>
        /// <param name="toTime">To time.</param>
        public DateTimeCriteria(DateTime fromTime, DateTime toTime) : this(fromTime, toTime, true, true)
        { }

        /// <summary>Initializes a new instance of the <see cref="DateTimeCriteria" /> class.</summary>
        /// <param name="fromTime">From time.</param>
        /// <param name="toTime">To time.</param>
        /// <param name="isFrom">If set to <c>true</c> [is from].</param>
        /// <param name="isTo">If set to <c>true</c> [is to].</param>
        public DateTimeCriteria(DateTime fromTime, DateTime toTime, bool isFrom, bool isTo) : this(fromTime, toTime, isFrom, isTo, false, false)
        { }

        /// <summary>Initializes a new instance of the <see cref="DateTimeCriteria" /> class.</summary>
        /// <param name="fromTime">From time.</param>
        /// <param name="toTime">To time.</param>
        /// <param name="isFrom">If set to <c>true</c> [is from].</param>
        /// <param name="isTo">If set to <c>true</c> [is to].</param>
        /// <param name="isFromTimeSet">If set to <c>true</c> [is from time set].</param>
        /// <param name="isToTimeSet">If set to <c>true</c> [is to time set].</param>
        public DateTimeCriteria(DateTime fromTime, DateTime toTime, bool isFrom, bool isTo, bool isFromTimeSet, bool isToTimeSet)
        {
            // The two- and four-argument overloads chain here, so a plain (from, to) pair turns
            // both bounds on and leaves both time-set flags false.
            this.FromTime = fromTime;
            this.ToTime = toTime;
            this.IsFrom = isFrom;
            this.IsTo = isTo;
            this.IsFromTimeSet = isFromTimeSet;
            this.IsToTimeSet = isToTimeSet;

            // This constructor does not chain to the parameterless one, so Quanta stays 0 here.
            // Those relative fields are ignored once IsAbsolute is true.
            this.IsAbsolute = true;
        }

        /// <summary>Initializes a new instance of the <see cref="DateTimeCriteria" /> class.</summary>
        /// <param name="quanta">The quanta. Number of timeUnit in the past</param>
        /// <param name="timeUnit">The time unit.</param>
        public DateTimeCriteria(int quanta, RelativeTimeUnit timeUnit) : this(quanta, timeUnit, false)
        { }

        /// <summary>Initializes a new instance of the <see cref="DateTimeCriteria" /> class.</summary>
        /// <param name="quanta">The quanta. Number of timeUnit in the past or future</param>
        /// <param name="timeUnit">The time unit.</param>
        public DateTimeCriteria(int quanta, RelativeTimeUnit timeUnit, bool isFutureDate)
        {
            // FromTime and ToTime keep their default values. The two-argument overload passes
            // false, which makes the span reach into the past from now.
            this.Quanta = quanta;
            this.TimeUnit = timeUnit;
            this.IsAbsolute = false;
            this.IsRelativeInFuture = isFutureDate;
        } 

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Initializes the criteria from a list of fields.
        /// </summary>
        /// <param name="proxy">Directory's security proxy.</param>
        /// <param name="fieldName">The name of the column or field.</param>
        /// <param name="value">The current value.</param>
        /// <param name="fields">The full row of fields in the grid.</param>
        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            // Base initialization runs first. Only a TimeSpan value then overrides the relative
            // fields. Any other value leaves IsAbsolute and the span as they were.
            base.InitializeFromFields(proxy, fieldName, value, fields);

            if (value is TimeSpan)
            {
                this.IsAbsolute = false;

                TimeSpan ts = (TimeSpan)value;

                // Picks the largest unit that fits at least once and truncates the count. For
                // example, 400 days gives 400/365 = 1.09, so Quanta is 1 Year, and 45 minutes
                // gives Quanta 45 Minute. A span under one second, or a negative one, matches no
                // branch and keeps the previous Quanta and TimeUnit.
                if (ts.TotalDays >= 365)
                {
                    this.Quanta = (int)(ts.TotalDays / 365);
                    this.TimeUnit = RelativeTimeUnit.Year;
                }
                else if (ts.TotalDays >= 31)
                {
                    // A month is counted as 31 days here, so 60 days gives 1 Month and 62 days
                    // gives 2 Months.
                    this.Quanta = (int)(ts.TotalDays / 31);
                    this.TimeUnit = RelativeTimeUnit.Month;
                }
                else if (ts.TotalDays >= 1)
                {
                    this.Quanta = (int)ts.TotalDays;
                    this.TimeUnit = RelativeTimeUnit.Day;
                }
                else if (ts.TotalHours >= 1)
                {
                    this.Quanta = (int)ts.TotalHours;
                    this.TimeUnit = RelativeTimeUnit.Hour;
                }
                else if (ts.TotalMinutes >= 1)
                {
                    this.Quanta = (int)ts.TotalMinutes;
                    this.TimeUnit = RelativeTimeUnit.Minute;
                }
                else if (ts.TotalSeconds >= 1)
                {
                    this.Quanta = (int)ts.TotalSeconds;
                    this.TimeUnit = RelativeTimeUnit.Second;
                }
            }
        }

        /// <summary>
        /// Sentinel bounds stand in for a bound that is switched off, and for the open side of a
        /// relative range, so every DataRange has concrete dates at both ends.
        /// </summary>
        private static readonly DateTime ReportQueryContextMinDate = new DateTime(1800, 1, 1);
        private static readonly DateTime ReportQueryContextMaxDate = new DateTime(3000, 1, 1);

        /// <summary>
        /// Transform the specified criteria into a flattened time range.
        /// </summary>
        /// <param name="isFrom">Is there a from criteria?</param>
        /// <param name="fromTime">The from.</param>
        /// <param name="isTo">Is there a to criteria?</param>
        /// <param name="toTime">The to.</param>
        /// <returns>The time range associated with the specified criteria.</returns>
        public static DataRange<DateTime> FlattenAbsoluteTimeRange(DateTime fromTime, DateTime toTime, bool isFrom, bool isTo, System.TimeZoneInfo userSpecificTimeZone)
        {
            // Unlike FlattenAbsoluteDateRange, the time of day is kept exactly, and a bound that
            // is switched off keeps its sentinel.
            DateTime timeStart = ReportQueryContextMinDate;
            DateTime timeEnd = ReportQueryContextMaxDate;

            if (isFrom)
            {
                // With no zone, DateTime.ToUniversalTime goes by the value's Kind: Local and
                // Unspecified values are treated as machine-local time, and Utc values are left
                // unchanged. With a zone, the conversion is handed to TimeZoneUtil together with
                // the user's zone.
                timeStart = userSpecificTimeZone == null
                    ? fromTime.ToUniversalTime()
                    : TimeZoneUtil.ToUniversalTime(fromTime, userSpecificTimeZone);
            }

            if (isTo)
                timeEnd = userSpecificTimeZone == null
                    ? toTime.ToUniversalTime()
                    : TimeZoneUtil.ToUniversalTime(toTime, userSpecificTimeZone);

            // Despite the names, toOperator belongs to the lower bound (timeStart) and
            // fromOperator to the upper bound (timeEnd), as the constructor argument order shows.
            FieldRangeType toOperator = isFrom ? FieldRangeType.GreaterThanOrEqualTo : FieldRangeType.Unlimited;
            FieldRangeType fromOperator = isTo ? FieldRangeType.LessThanOrEqualTo : FieldRangeType.Unlimited;

            return new DataRange<DateTime>(timeStart, toOperator, timeEnd, fromOperator);
        }

        /// <summary>
        /// Gets the date range from a date only criteria.
        /// </summary>
        /// <param name="proxy">The datastore proxy.</param>
        /// <param name="criteria">the criteria.</param>
        /// <returns>An equivalent date range .</returns>
        public static DataRange<DateTime> FlattenDate(IDatastoreProxy proxy, DateTimeCriteria criteria)
        {
            // A null criteria yields null. A non-null one needs proxy.EntityManager.CurrentUser to
            // be available, because its selected time zone is read below.
            if (criteria == null)
            {
                return null;
            }

            // Absolute date ranges are widened to whole days in the user's zone. Relative ones are
            // computed from the local clock and then widened the same way.
            if (criteria.IsAbsolute)
            {
                return FlattenAbsoluteDateRange(criteria.FromTime, criteria.ToTime, criteria.IsFrom, criteria.IsTo, proxy.EntityManager.CurrentUser.SelectedTimeZone);
            }
            else
            {
                return FlattenRelativeDateRange(criteria, proxy.EntityManager.CurrentUser.SelectedTimeZone);
            }
        }

        /// <summary>
        /// Gets the time range from a time only criteria.
        /// </summary>
        /// <param name="proxy">The datastore proxy.</param>
        /// <param name="criteria">The criteria.</param>
        /// <returns>A time range.</returns>
        public static DataRange<DateTime> FlattenTime(IDatastoreProxy proxy, DateTimeCriteria criteria)
        {
            if (criteria == null)
            {
                return null;
            }

            // Same dispatch as FlattenDate, but absolute bounds keep their exact time of day.
            if (criteria.IsAbsolute)
            {
                return FlattenAbsoluteTimeRange(criteria.FromTime, criteria.ToTime, criteria.IsFrom, criteria.IsTo, proxy.EntityManager.CurrentUser.SelectedTimeZone);
            }
            else
            {
                // The relative time path takes no time zone, because it works directly from
                // DateTime.UtcNow.
                return FlattenRelativeTimeRange(criteria);
            }
        }

        /// <summary>
        /// Flatten Relative time range
        /// </summary>
        /// <param name="dateTimeCriteria">Date Time Criteria</param>
        public static DataRange<DateTime> FlattenRelativeTimeRange(DateTimeCriteria dateTimeCriteria)
        {
            // Past spans end now and start Quanta units earlier. Future spans start now and end
            // Quanta units later. The far side starts as a sentinel so it has a value if the
            // arithmetic below throws.
            DateTime to = dateTimeCriteria.IsRelativeInFuture ? ReportQueryContextMaxDate : DateTime.UtcNow;
            DateTime from = dateTimeCriteria.IsRelativeInFuture ? DateTime.UtcNow : ReportQueryContextMinDate;

            try
            {
                // If TimeHelper throws ArgumentOutOfRangeException, for example on a very large
                // Quanta, the side being computed keeps its sentinel. The range then opens out to
                // the sentinel instead of failing.
                if (!dateTimeCriteria.IsRelativeInFuture)
                {
                    from = Lantedor.Utils.TimeHelper.Substract(to, dateTimeCriteria.TimeUnit, dateTimeCriteria.Quanta);
                }
                else
                {
                    to = Lantedor.Utils.TimeHelper.Add(from, dateTimeCriteria.TimeUnit, dateTimeCriteria.Quanta);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }

            // Both bounds are always inclusive here, unlike the absolute paths, which can mark a
            // side as Unlimited.
            return new DataRange<DateTime>(from, FieldRangeType.GreaterThanOrEqualTo, to, FieldRangeType.LessThanOrEqualTo);
        }

        /// <summary>
        /// Stringify the criteria using the "time" (short time, no date) convention.
        /// </summary>
        /// <returns>The stringified criteria.</returns>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            // An absolute criteria with neither bound switched on falls through every branch and
            // gives an empty summary.
            string summary = string.Empty;

            if (this.IsAbsolute)
            {
                if (IsFrom && IsTo)
                {
                    // Localized templates come from TLanguage by number. Here FromTime and ToTime
                    // fill placeholders {0} and {1}.
                    summary = string.Format(TLanguage.GetString(7328), FromTime, ToTime);
                }
                else if (IsFrom)
                {
                    // DateTime.ToString() with no format uses the culture's general date-and-time
                    // pattern, so the date is shown along with the time.
                    summary = TLanguage.GetString(337) + " " + FromTime.ToString();
                }
                else if (IsTo)
                {
                    summary = TLanguage.GetString(338) + " " + ToTime.ToString();
                }
            }
            else
                if (!IsRelativeInFuture)
                {
                    // The past and future templates each take the count as {0} and the unit name
                    // from RelativeTimeUnitToStringConverter as {1}.
                    var unit = RelativeTimeUnitToStringConverter.Convert(TimeUnit);
                    summary = string.Format(TLanguage.GetString(930), Quanta, unit);
                }
                else
                {
                    var unit = RelativeTimeUnitToStringConverter.Convert(TimeUnit);
                    summary = string.Format(TLanguage.GetString(15400), Quanta, unit);
                }

            return new CriteriaSummary(summary);
        }

        /// <summary>
        /// Stringify the criteria using the "short" (simple date, no time) convention.
        /// </summary>
        /// <returns>The stringified criteria.</returns>
        public CriteriaSummary GetShortSummary(IDatastoreProxy proxy)
        {
            // Builds a compact, date-focused label. It swaps in words for today and yesterday and
            // shows times only when a time part has been set.
            var summary = string.Empty;

            if (IsAbsolute)
            {

                // A reversed absolute range returns only the 13170 message, before any clamping.
                // Equal bounds pass this check.
                if (DateTime.Compare(FromTime, ToTime) > 0)
                {
                    return new CriteriaSummary(TLanguage.GetString(13170));
                }
                // Working copies let the clamping below change what is displayed without changing
                // the stored criteria.
                var fromTime = FromTime;
                var toTime = ToTime;
                var isFromTimeSet = IsFromTimeSet;
                var isToTimeSet = IsToTimeSet;
                var isFrom = IsFrom;
                var isTo = IsTo;

                #region Verify that future dates does not get into criteria and Validate the filter Range
                // The && binds tighter than the ||. The end is clamped to today, with no time
                // part, when it lies after today, or when there is no end and no end time. An end
                // that is switched off but has IsToTimeSet true is left switched off.
                if (isTo && DateTime.Compare(toTime.Date, DateTime.Today) > 0 ||
                    (!isToTimeSet && !isTo))
                {
                    isToTimeSet = false;
                    toTime = DateTime.Today;
                    isTo = true;
                }
                #endregion

                // After the clamp above, isTo is false only in that unset-but-time-set case.
                // There, neither branch below runs and the summary stays empty.
                if (isFrom && isTo)
                {
                    // A single-day range shows the word for today (14917) or yesterday (8029). Any
                    // other day is shown as a date plus the year.
                    if (DateTime.Compare(fromTime.Date, toTime.Date) == 0)
                    {
                        if (DateTime.Compare(toTime.Date, DateTime.Today) == 0)
                        {
                            summary = TLanguage.GetString(14917);
                        }
                        else if (DateTime.Compare(toTime.Date, DateTime.Today.AddDays(-1)) == 0)
                        {
                            summary = TLanguage.GetString(8029);
                        }
                        else
                        {
                            // "MMM dd" gives an abbreviated month and a two-digit day. "M" is the
                            // culture's month-day pattern. The abbreviated form is used when a
                            // time part follows.
                            summary = (isFromTimeSet || isToTimeSet) ? fromTime.ToString("MMM dd") : fromTime.ToString("M");
                            summary = summary + " " + fromTime.Year;
                           
                        }

                        // Appends the time window using the short time pattern "t". Both times use
                        // templates 339 and 341. A single time uses 337 for a start and 338 for an
                        // end.
                        if (isFromTimeSet || isToTimeSet)
                        {
                            if (isFromTimeSet && isToTimeSet)
                            {
                                summary = summary + " " + TLanguage.GetString(339).ToLower() + " " + fromTime.ToString("t") + " " + TLanguage.GetString(341) + " " + toTime.ToString("t");
                            }
                            else if (isFromTimeSet)
                            {
                                summary = summary + " " + TLanguage.GetString(337).ToLower() + " " + fromTime.ToString("t");
                            }
                            else
                            {
                                summary = summary + " " + TLanguage.GetString(338).ToLower() + " " + toTime.ToString("t");
                            }
                        }
                    }
                    else
                    {
                        // For multi-day ranges, each end is formatted on its own. The year is
                        // dropped when it matches the current year, and the time is appended when
                        // that end's time part is set.
                        string from;
                        string to;
                        if (fromTime.Year.Equals(DateTime.Now.Year))
                        {
                            if (DateTime.Compare(fromTime.Date, DateTime.Today.AddDays(-1)) == 0)
                            {
                                from = TLanguage.GetString(8029).ToLower();
                            }
                            else
                            {
                                from = (isToTimeSet || isFromTimeSet) ? fromTime.Date.ToString("MMM dd") : fromTime.Date.ToString("M");
                            }

                            if (isFromTimeSet)
                            {
                                from = from + ", " + fromTime.ToString("t");
                            }
                        }
                        else
                        {
                            from = isFromTimeSet ? fromTime.Date.ToString("MMM dd") + " " + fromTime.Year + ", " + fromTime.ToString("t") : fromTime.ToString("MMM dd") + " " + fromTime.Year;
                        }

                        if (toTime.Year.Equals(DateTime.Now.Year))
                        {
                            // The end reads as today or yesterday only when its month equals the
                            // current month and its day number equals today's or yesterday's day
                            // number. These are compared as numbers, not as whole dates.
                            if (toTime.Month.Equals(DateTime.Now.Month) &&
                                (toTime.Day.Equals(DateTime.Now.Day) || toTime.Day.Equals(DateTime.Now.AddDays(-1).Day)))
                            {
                                if (toTime.Day.Equals(DateTime.Now.Day))
                                {
                                    to = TLanguage.GetString(14917).ToLower();
                                }
                                else
                                {
                                    to = TLanguage.GetString(8029).ToLower();
                                }
                            }
                            else
                            {
                                to = (isToTimeSet || isFromTimeSet) ? toTime.Date.ToString("MMM dd") : toTime.Date.ToString("M");
                            }

                            if (isToTimeSet)
                            {
                                to = to + ", " + toTime.ToString("t");
                            }
                        }
                        else
                        {
                            to = isToTimeSet ? toTime.ToString("MMM dd") + " " + toTime.Year + ", " + toTime.ToString("t") : toTime.ToString("MMM dd") + " " + toTime.Year;
                        }
                        // An end of today with no time reads as an open-ended "Since …". Otherwise
                        // both ends are joined with " to ". These two connectors are literal
                        // English text, not TLanguage lookups.
                        if (DateTime.Compare(toTime.Date, DateTime.Today) == 0 && !isToTimeSet)
                        {
                            summary = "Since " + from;
                        }
                        else
                        summary = from + " to " + to; 

                    }
                }
                else if (isTo)
                {
                    // Only an end bound is shown: the 6785 prefix, then today, yesterday or the
                    // date, with the year added when it is not the current year.
                    summary = TLanguage.GetString(6785);
                    if (DateTime.Now.Year.Equals(toTime.Year))
                    {
                        if (DateTime.Compare(toTime.Date, DateTime.Today) == 0)
                        {
                            summary = summary + " " + TLanguage.GetString(14917).ToLower();
                        }
                        else if (DateTime.Compare(toTime.Date, DateTime.Today.AddDays(-1)) == 0)
                        {
                            summary = summary + " " + TLanguage.GetString(8029).ToLower();
                        }
                        else
                        {
                            summary = summary + " " + toTime.Date.ToString("M");
                        }
                    }
                    else
                    {
                        summary = summary + " " + toTime.Date.ToString("M") + " " + toTime.Year;       
                    }
                    
                    // An end time, when set, is appended after a comma using template 338.
                    if (isToTimeSet)
                    {
                        summary = summary + ", " + TLanguage.GetString(338) + " " + toTime.ToString("t");
                    }
                }
            }
            else
            {
                // Relative spans in the past read as "Since …". Future spans, in the branch below,
                // read as "Until …".
                if (!IsRelativeInFuture)
                {
                    var unit = RelativeTimeUnitToStringConverter.Convert(TimeUnit);
                    // A count of 1 or less takes the singular branch. Day then uses the yesterday
                    // word. Other units use the enum name lowercased instead of the converter's
                    // text.
                    if (Quanta > 1)
                    {
                        summary = "Since " + TLanguage.GetString(7999).ToLower() + " " + Quanta + " " + unit;
                    }
                    else
                    {
                        summary = TimeUnit == RelativeTimeUnit.Day ? "Since " + TLanguage.GetString(8029).ToLower() : "Since " + TLanguage.GetString(7999).ToLower() + " " + TimeUnit.ToString().ToLower();
                    }
                }
                else
                {
                    // Mirrors the past branch with templates 1965 and 15399. For example, Quanta 3
                    // Week gives "Until", the lowercased 1965 text, "3", and the converted unit
                    // name.
                    var unit = RelativeTimeUnitToStringConverter.Convert(TimeUnit);
                    if (Quanta > 1)
                    {
                        summary = "Until " + TLanguage.GetString(1965).ToLower() + " " + Quanta + " " + unit;
                    }
                    else
                    {
                        summary = TimeUnit == RelativeTimeUnit.Day ? "Until " + TLanguage.GetString(15399).ToLower() : "Until " + TLanguage.GetString(1965).ToLower() + " " + TimeUnit.ToString().ToLower();
                    }
                }
            }
            return new CriteriaSummary(summary);
        }

        /// <summary>Transforms the time range into a criteria instance.</summary>
        /// <param name="range">The range.</param>
        public static DateTimeCriteria FromDataRange(DataRange<DateTime> range)
        {
            // A side counts as switched on only when its operator is the inclusive one, and any
            // other operator turns it off. The time-set flags come out false and IsAbsolute true.
            // The range must not be null.
            return new DateTimeCriteria(range.LowerBound, range.UpperBound, range.LowerBoundOperator == FieldRangeType.GreaterThanOrEqualTo, range.UpperBoundOperator == FieldRangeType.LessThanOrEqualTo);
        }

        /// <summary>Determines whether the filter is valid.</summary>
        public bool IsValid()
        {
            // Relative criteria always pass. Absolute ones need at least one bound switched on,
            // and FromTime must lie strictly before ToTime.
            if (IsAbsolute)
            {
                if (IsFrom == false && IsTo == false)
                {
                    return false;
                }
                else
                {
                    // This compares both stored times even when one bound is switched off, so the
                    // value held by that side still decides the result.
                    if (FromTime >= ToTime)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Transforms this instance to a data range object.
        /// </summary>
        /// <returns>A data range instance representing this criteria object.</returns>
        public DataRange<DateTime> ToDataRange()
        {
            // Stored times are used as they are, with no sentinels and no UTC conversion. A side
            // that is switched off keeps its stored value but is marked Unlimited. FromDataRange
            // reverses this, although relative fields and time-set flags are not carried across.
            var fromOperator = IsFrom ? FieldRangeType.GreaterThanOrEqualTo : FieldRangeType.Unlimited;
            var toOperator = IsTo ? FieldRangeType.LessThanOrEqualTo : FieldRangeType.Unlimited;

            return new DataRange<DateTime>(FromTime, fromOperator, ToTime, toOperator);
        }

        /// <summary>
        /// Widens absolute bounds to whole days: the start moves to midnight of its date and the
        /// end to the last moment of its date. Both are then converted to UTC like the time
        /// variant.
        /// </summary>
        private static DataRange<DateTime> FlattenAbsoluteDateRange(DateTime fromTime, DateTime toTime, bool isFrom, bool isTo, System.TimeZoneInfo userSpecificTimeZone)
        {
            DateTime timeStart = ReportQueryContextMinDate;
            DateTime timeEnd = ReportQueryContextMaxDate;

            if (isFrom)
            {
                timeStart = userSpecificTimeZone == null
                    ? fromTime.Date.ToUniversalTime()
                    : TimeZoneUtil.ToUniversalTime(fromTime.Date, userSpecificTimeZone);
            }

            if (isTo)
            {
                // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, which
                // puts the inclusive end at 23:59:59.998 on ToTime's date.
                DateTime date = toTime.Date.Add(new System.TimeSpan(0, 23, 59, 59, 998));

                timeEnd = userSpecificTimeZone == null
                    ? date.ToUniversalTime()
                    : TimeZoneUtil.ToUniversalTime(date, userSpecificTimeZone);
            }

            var fromOperator = isFrom ? FieldRangeType.GreaterThanOrEqualTo : FieldRangeType.Unlimited;
            var toOperator = isTo ? FieldRangeType.LessThanOrEqualTo : FieldRangeType.Unlimited;

            return new DataRange<DateTime>(timeStart, fromOperator, timeEnd, toOperator);
        }

        /// <summary>
        /// Computes the span from the local DateTime.Now, reduces both ends to dates, and hands
        /// them to FlattenAbsoluteDateRange with both bounds switched on.
        /// </summary>
        private static DataRange<DateTime> FlattenRelativeDateRange(DateTimeCriteria criteria, System.TimeZoneInfo userSpecificTimeZone)
        {
            DateTime to = criteria.IsRelativeInFuture ? ReportQueryContextMaxDate : DateTime.Now;
            DateTime from = criteria.IsRelativeInFuture ? DateTime.Now : ReportQueryContextMinDate;

            // Year, Month, Week and Day shift the open end by Quanta units, with Week counted as 7
            // days. If the shift throws ArgumentOutOfRangeException, that end keeps its sentinel.
            switch (criteria.TimeUnit)
            {
                case RelativeTimeUnit.Year:

                    try
                    {
                        if (criteria.IsRelativeInFuture)
                        {
                            to = from.AddYears(criteria.Quanta);
                        }
                        else
                        {
                            from = to.AddYears(-criteria.Quanta);
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                    break;

                case RelativeTimeUnit.Month:

                    try
                    {
                        if (criteria.IsRelativeInFuture)
                        {
                            to = from.AddMonths(criteria.Quanta);
                        }
                        else
                        {
                            from = to.AddMonths(-criteria.Quanta);
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                    break;

                case RelativeTimeUnit.Week:

                    try
                    {
                        if (criteria.IsRelativeInFuture)
                        {
                            to = from.AddDays(criteria.Quanta * 7);
                        }
                        else
                        {
                            from = to.AddDays(-criteria.Quanta * 7);
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                    break;

                case RelativeTimeUnit.Day:

                    try
                    {
                        if (criteria.IsRelativeInFuture)
                        {
                            to = from.AddDays(criteria.Quanta);
                        }
                        else
                        {
                            from = to.AddDays(-criteria.Quanta);
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                    break;

                case RelativeTimeUnit.Hour:

                    // Hour, Minute and Second ignore Quanta and collapse the range onto now. After
                    // flattening, that covers the whole current day.
                    if (criteria.IsRelativeInFuture)
                    {
                        to = from;
                    }
                    else
                    {
                        from = to;
                    }
                    break;

                case RelativeTimeUnit.Minute:

                    if (criteria.IsRelativeInFuture)
                    {
                        to = from;
                    }
                    else
                    {
                        from = to;
                    }
                    break;

                case RelativeTimeUnit.Second:

                    if (criteria.IsRelativeInFuture)
                    {
                        to = from;
                    }
                    else
                    {
                        from = to;
                    }
                    break;

                // Any unit not listed above throws instead of producing a range.
                default:
                    throw new ArgumentOutOfRangeException("timeUnit");
            }

            // A span of at least one day starts a day later, so it covers Quanta calendar days.
            // For example, the past 7 Days starts 6 days back, and with the end on today that
            // makes seven days. The past 1 Day gives today only, and the future 1 Day gives
            // tomorrow only.
            if ((to - from).TotalDays >= 1)
            {
                from = from.AddDays(1);
            }

            // Both dates are passed as dates with both flags true. FlattenAbsoluteDateRange then
            // adds the end-of-day time and converts to UTC.
            return FlattenAbsoluteDateRange(from.Date, to.Date, true, true, userSpecificTimeZone);
        }

        #endregion Methods
    }
}
