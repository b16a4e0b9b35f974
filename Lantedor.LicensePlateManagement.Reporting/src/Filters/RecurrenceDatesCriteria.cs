namespace Lantedor.Synergis.Reporting.AutoVu.Filters;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml.Serialization;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.DateAndTime;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Windows.Data.DataRanges;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Reporting.AutoVu.Filters.RecurrenceDates;
using Lantedor.Synergis.Windows.Data.Criterias;

/// <summary>
/// Add recurrence criteria to a filter.
/// </summary>
[XmlRoot]
public class RecurrenceDatesCriteria : Criteria
{    
    /// <summary>
    /// The current end date time.
    /// </summary>
    private protected DateTime CurrentEndDateTime;

    /// <summary>
    /// The current start date time.
    /// </summary>
    private protected DateTime CurrentStartDateTime;

    /// <summary>
    /// Initializes a new instance of the <see cref="RecurrenceDatesCriteria"/> class.
    /// </summary>
    public RecurrenceDatesCriteria()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RecurrenceDatesCriteria"/> class.
    /// </summary>
    /// <param name="timeZoneInfo">Time zone of the time criteria.</param>
    public RecurrenceDatesCriteria(TimeZoneInfo timeZoneInfo)
    {
        Lantedor.Guard.ArgumentNotNull(timeZoneInfo, nameof(timeZoneInfo));

        TimeZoneKey = timeZoneInfo.Id;
    }

    /// <summary>
    /// Sets and gets the time to.
    /// </summary>
    [XmlElement]
    public DateTime TimeTo { get; set; }

    /// <summary>
    /// Sets and gets the time zone key.
    /// </summary>
    [XmlElement]
    public string TimeZoneKey { get; set; }

    /// <summary>
    /// Sets and gets the recurrence type.
    /// </summary>
    [XmlElement]
    public DateTimeRangeType RecurrenceType { get; set; } = DateTimeRangeType.AbsoluteDate;

    /// <summary>
    /// Sets and gets the recurrence unit type.
    /// </summary>
    [XmlElement]
    public DurationUnit RecurrenceUnitType { get; set; }

    /// <summary>
    /// Sets and gets the repeat rate.
    /// </summary>
    [XmlElement]
    public int RepeatRate { get; set; }

    /// <summary>
    /// Sets and gets the on the day of the month value.
    /// </summary>
    [XmlElement]
    public int OnDayNumber { get; set; }

    /// <summary>
    /// Sets and gets the on the day of the month ordinal value.
    /// </summary>
    [XmlElement]
    public DayOrdinal OnTheOrdinal { get; set; } = DayOrdinal.First;

    /// <summary>
    /// Sets and gets the on the day of the month week day value.
    /// </summary>
    [XmlElement]
    public WeekDays OnTheWeekDay { get; set; }

    /// <summary>
    /// Sets and gets the specific month value for an annual schedule.
    /// </summary>
    [XmlElement]
    public Month OfMonth { get; set; } = Month.January;

    /// <summary>
    /// Sets or gets a value indicating the recurring is set at specific time.
    /// </summary>
    [XmlElement]
    public bool IsSpecificTime { get; set; }

    /// <summary>
    /// Sets and gets the time from.
    /// </summary>
    [XmlElement]
    public DateTime TimeFrom { get; set; }

    /// <summary>
    /// Sets or gets a value whether common plates should be filtered.
    /// </summary>
    [XmlElement]
    public bool FilterCommonPlates { get; set; }

    /// <summary>
    /// Sets or gets a WeekDays.
    /// </summary>
    [XmlElement]
    public HashSet<WeekDays> WeekDays { get; set; } = new();

    /// <summary>
    /// Compute the recurrence date ranges based on the recurrence date ranges calculator.
    /// </summary>
    /// <param name="dateTimeRange">The overall dates and times that need to be tested.</param>
    /// <returns>A collection of exclusion dates.</returns>
    public virtual ICollection<DateTimeRange> ComputeRecurrenceDates(DataRange<DateTime> dateTimeRange)
    {
        // A reversed period yields an empty collection rather than an error, so callers never need
        // to pre-validate the bounds; an equal lower and upper bound still reaches the calculator.
        if (dateTimeRange.UpperBound < dateTimeRange.LowerBound)
        {
            return new Collection<DateTimeRange>();
        }

        // Records the start of the requested period on the instance before any calculator runs, so
        // it holds the latest call's lower bound even when the switch below throws.
        CurrentStartDateTime = dateTimeRange.LowerBound;

        RecurrenceDatesIntervalCalculator calculator;

        // Only the unit chooses the calculator; each calculator is handed just the settings its
        // unit uses, so weekdays reach only the weekly one and OfMonth only the yearly one.
        switch (RecurrenceUnitType)
        {
            case DurationUnit.Day:
                {
                    calculator = new RecurrenceDatesDaysIntervalCalculator();
                    break;
                }
            case DurationUnit.Week:
                {
                    // The set is passed by reference, not copied, so later changes to WeekDays on
                    // this criteria are visible to this calculator.
                    calculator = new RecurrenceDatesWeeksIntervalCalculator
                    {
                        WeekDays = WeekDays
                    };
                    break;
                }
            case DurationUnit.Month:
                {
                    calculator = new RecurrenceDatesMonthsIntervalCalculator
                    {
                        RecurrenceType = RecurrenceType,
                        OnDayNumber = OnDayNumber,
                        OnTheDayOrdinal = OnTheOrdinal,
                        OnTheWeekDay = OnTheWeekDay
                    };
                    break;
                }
            case DurationUnit.Year:
                {
                    calculator = new RecurrenceDatesYearsIntervalCalculator
                    {
                        RecurrenceType = RecurrenceType,
                        OnDayNumber = OnDayNumber,
                        OnTheDayOrdinal = OnTheOrdinal,
                        OnTheWeekDay = OnTheWeekDay,
                        OfMonth = OfMonth
                    };
                    break;
                }
            default:
                {
                    // Any unit other than Day, Week, Month or Year, including an unset or unknown
                    // value read from XML, fails here instead of returning an empty result.
                    throw new ArgumentException(string.Format("Recurrence calculator of type '{0}' is not supported.", RecurrenceUnitType));
                }
        }

        // These settings are common to every unit and are applied after construction, so a new
        // case in the switch only needs to set its unit-specific values.
        calculator.IsSpecificTime = IsSpecificTime;
        calculator.TimeZoneKey = TimeZoneKey;
        calculator.TimeFrom = TimeFrom;
        calculator.TimeTo = TimeTo;
        calculator.RepeatRate = RepeatRate;

        // The original range, not just its lower bound, is passed on; the calculator decides which
        // occurrences fall inside it.
        return calculator.ComputeRecurrenceDates(dateTimeRange);
    }

    /// <summary>
    /// Gets the criteria summary.
    /// </summary>
    /// <param name="proxy">A proxy to Sentinel.</param>
    /// <returns>
    /// The criteria string representation.
    /// </returns>
    public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
    {
        // The unit is written with its enum name, so the summary reads e.g. "<label> 2 Week" and
        // is not localized for that part.
        var recurrenceBuilder = new StringBuilder(string.Format("{0} {1} {2}", TLanguage.GetString(2174), RepeatRate, RecurrenceUnitType));

        if (RecurrenceUnitType == DurationUnit.Week)
        {
            var isFirst = true;
            // Days appear in the set's enumeration order, which is not guaranteed to be calendar
            // order; an empty set adds nothing after the unit.
            foreach (var weekDay in WeekDays)
            {
                // Only the first day carries the label, the rest are comma separated, e.g.
                // "<label> Monday, Wednesday".
                if (isFirst)
                {
                    recurrenceBuilder.Append(string.Format(" {0} {1}", TLanguage.GetString(2472), weekDay));
                    isFirst = false;
                }
                else
                {
                    recurrenceBuilder.Append(string.Format(", {0}", weekDay));
                }
            }
        }
        else if (RecurrenceUnitType == DurationUnit.Month || RecurrenceUnitType == DurationUnit.Year)
        {
            // Absolute mode shows only the day number; otherwise the ordinal and weekday are
            // shown, e.g. "First Monday".
            if (RecurrenceType == DateTimeRangeType.AbsoluteDate)
            {
                recurrenceBuilder.Append(string.Format(" {0} {1}", TLanguage.GetString(201338236), OnDayNumber));
            }
            else
            {
                recurrenceBuilder.Append(string.Format(" {0} {1} {2}", TLanguage.GetString(201338235), OnTheOrdinal, OnTheWeekDay));

                // The month is shown only for the relative yearly form; the absolute yearly form
                // shows the day number without a month.
                if (RecurrenceUnitType == DurationUnit.Year)
                {
                    recurrenceBuilder.Append(string.Format(" {0} {1}", TLanguage.GetString(160), OfMonth));
                }
            }
        }
        
        if (IsSpecificTime)
        {
            // Only the time parts of TimeFrom and TimeTo are shown, in the current culture's short
            // time format; their dates are ignored here.
            recurrenceBuilder.Append(" " + string.Format(TLanguage.GetString(7328), TimeFrom.ToShortTimeString(), TimeTo.ToShortTimeString()));
        }

        if (FilterCommonPlates)
        {
            recurrenceBuilder.Append(" " + TLanguage.GetString(201338232));
        }

        return new CriteriaSummary(recurrenceBuilder.ToString());
    }
}
