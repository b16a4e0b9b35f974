/*
 * Models one schedule entry: either a weekday interval or an interval on a holiday date, with
 * start and end times, an interval id and a lockdown flag. The public constructors chain into one
 * private constructor for the shared fields, then set the kind and either the date or the weekday.
 * ToString(uint, bool) renders the entry as one text line, or nothing, depending on lockdown mode.
 * CompareTo gives a sort order in which lockdown entries come last. After construction only the
 * holiday date can change, through the internal Holiday setter.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Config;



namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public sealed class ScheduleItem : IComparable<ScheduleItem>
    {
        #region Public Properties

        public DateTime EndDateTime
        {
            get
            {
                // The date part always comes from m_dtHoliday, even for weekday entries, whose
                // constructors never assign it.
                return new DateTime(m_dtHoliday.Year, m_dtHoliday.Month, m_dtHoliday.Day,
                    m_timeEnd.Hour, m_timeEnd.Minute, m_timeEnd.Second);
            }
        }

        public Date Holiday
        {
            get { return m_dtHoliday; }
            internal set { m_dtHoliday = value; }
        }

        public uint ScheduleId
        {
            get { return m_nScheduleId; }
        }

        public bool IsHolidaySchedule { get; private set; }

        public bool IsEmptySchedule
        {
            get
            {
                // True only for a holiday entry dated 2000-01-01 with both times 00:00:00, which
                // is exactly what the one-argument and two-argument constructors build. Weekday
                // entries are never empty.
                if (IsHolidaySchedule)
                    return m_dtHoliday.CompareTo(s_emptyDate) == 0 && m_timeStart.CompareTo(s_emptyTime) == 0 &&
                           m_timeEnd.CompareTo(s_emptyTime) == 0;

                return false;
            }
        }

        #endregion


        #region Constructors

        public ScheduleItem(uint nScheduleId, Date dtHoliday, byte nIntervalId, Time timeStart, Time timeEnd,
            bool isLockDown) : this(nScheduleId, nIntervalId, timeStart, timeEnd, isLockDown)
        {
            IsHolidaySchedule = true;
            m_dtHoliday = dtHoliday;
        }

        public ScheduleItem(uint nScheduleId, Date dtHoliday, byte nIntervalId, Time timeStart, Time timeEnd)
            : this(nScheduleId, dtHoliday, nIntervalId, timeStart, timeEnd, false)
        {
        }

        public ScheduleItem(uint nScheduleId, DayOfWeek dayOfWeek, byte nIntervalId, Time timeStart, Time timeEnd,
            bool isLockDown) : this(nScheduleId, nIntervalId, timeStart, timeEnd, isLockDown)
        {
            IsHolidaySchedule = false;
            m_dayOfWeek = dayOfWeek;
        }

        public ScheduleItem(uint nScheduleId, DayOfWeek dayOfWeek, byte nIntervalId, Time timeStart, Time timeEnd)
            : this(nScheduleId, dayOfWeek, nIntervalId, timeStart, timeEnd, false)
        {
        }

        /// <summary>
        /// Sets every field except the kind, the date and the weekday, so each public constructor
        /// must set those after chaining here.
        /// </summary>
        private ScheduleItem(uint nScheduleId, byte nIntervalId, Time timeStart, Time timeEnd, bool isLockDown)
        {
            m_nScheduleId = nScheduleId;
            m_nIntervalId = nIntervalId;
            m_timeStart = timeStart;
            m_timeEnd = timeEnd;
            m_isLockDown = isLockDown;
        }

        /// <summary>
        /// Builds a placeholder holiday entry that IsEmptySchedule reports as empty.
        /// </summary>
        public ScheduleItem(uint nScheduleId)
            : this(nScheduleId, new Date(FIXED_YEAR, 1, 1), 0, new Time(0, 0, 0), new Time(0, 0, 0))
        {
        }

        public ScheduleItem(uint nScheduleId, bool isLockDown)
            : this(nScheduleId, new Date(FIXED_YEAR, 1, 1), 0, new Time(0, 0, 0), new Time(0, 0, 0), isLockDown)
        {
        }

        #endregion

        #region Public Methods

        public string ToString(uint nHoliday, bool isLockDown)
        {
            // In lockdown mode, normal entries get the "# ACCESSMANAGERTOKEN_LOCKDOWNACTIVATED "
            // prefix and lockdown entries are written without it. Outside lockdown mode, normal
            // entries are written as they are.
            string sLockDownComment = string.Empty;

            if (isLockDown)
            {
                if (!m_isLockDown)
                    sLockDownComment = string.Format("# {0} ", "ACCESSMANAGERTOKEN_LOCKDOWNACTIVATED");
            }
            else
            {
                if (m_isLockDown)
                    return string.Empty; // Do not include lockdown schedule when not in lockdown mode
            }

            if (IsHolidaySchedule)
            {
                // For example, schedule 5, holiday number 3, interval 1, 08:00:00 to 17:30:00,
                // outside lockdown gives "h 5 3 1 8 0 0 17 30 0". The holiday number comes from
                // the caller, not from the stored date.
                return string.Format("{9}h {0} {1} {2} {3} {4} {5} {6} {7} {8}\n",
                    m_nScheduleId, nHoliday, m_nIntervalId,
                    m_timeStart.Hour,
                    m_timeStart.Minute,
                    m_timeStart.Second,
                    m_timeEnd.Hour,
                    m_timeEnd.Minute,
                    m_timeEnd.Second,
                    sLockDownComment);
            }

            // The weekday is written as its DayOfWeek number, where Sunday is 0 and Saturday is 6.
            // For example, Monday writes 1.
            return string.Format("{9}i {0} {1} {2} {3} {4} {5} {6} {7} {8}\n",
                m_nScheduleId, (int) m_dayOfWeek, m_nIntervalId,
                m_timeStart.Hour,
                m_timeStart.Minute,
                m_timeStart.Second,
                m_timeEnd.Hour,
                m_timeEnd.Minute,
                m_timeEnd.Second,
                sLockDownComment);
        }

        #endregion



        #region IComparable<ScheduleItem> Members

        /// <summary>
        /// other must not be null, because its fields are read directly. Comparer&lt;bool&gt; puts
        /// false before true, which is why lockdown entries and holiday entries come after the
        /// others.
        /// </summary>
        public int CompareTo(ScheduleItem other)
        {
            // Lockdown schedule always sorted after normal schedule (comes last)
            int nCompare = Comparer<bool>.Default.Compare(m_isLockDown, other.m_isLockDown);
            if (nCompare != 0)
                return nCompare;

            if (m_nScheduleId != other.ScheduleId)
                return Comparer<uint>.Default.Compare(m_nScheduleId, other.ScheduleId);

            // Entries of different kinds are ordered by kind first, weekday entries before
            // holiday entries, so dates are only compared between holiday entries.
            nCompare = Comparer<bool>.Default.Compare(IsHolidaySchedule, other.IsHolidaySchedule);
            if (nCompare != 0)
                return nCompare;

            if (IsHolidaySchedule)
            {
                nCompare = m_dtHoliday.CompareTo(other.m_dtHoliday);
                if (nCompare != 0)
                    return nCompare;
            }
            else
            {
                nCompare = Comparer<int>.Default.Compare((int) m_dayOfWeek, (int) other.m_dayOfWeek);
                if (nCompare != 0)
                    return nCompare;
            }

            // Last tie-break. Two entries that match on all the keys above compare as equal even
            // when their times differ.
            return Comparer<byte>.Default.Compare(m_nIntervalId, other.m_nIntervalId);
        }

        #endregion

        #region Private Fields

        private const int FIXED_YEAR = 2000;

        /// <summary>
        /// These match the values the placeholder constructors use, so IsEmptySchedule can
        /// recognise such entries.
        /// </summary>
        private static readonly Date s_emptyDate = new Date(FIXED_YEAR, 1, 1);
        private static readonly Time s_emptyTime = new Time(0, 0, 0);

        /// <summary>
        /// The only field that is not readonly; the internal Holiday setter changes it.
        /// </summary>
        private Date m_dtHoliday;
        private readonly byte m_nIntervalId;
        private readonly uint m_nScheduleId;
        private readonly Time m_timeEnd;
        private readonly Time m_timeStart;
        private readonly DayOfWeek m_dayOfWeek;
        private readonly bool m_isLockDown;

        #endregion
    }
}
