/*
 * Turns a date search chosen in the UI into a date-time custom field range. Three search objects
 * are kept at once: a relative one reaching back from now, a relative one reaching forward, and an
 * absolute one with optional from and to dates. DateTimeRangeType decides which of them is
 * current, and ToTypedFieldRange asks only that one to fill a fresh range. Changes to the tracked
 * properties of any of the three raise DateSearchValueChanged, which this item turns into
 * OnPropertyValueChanged, so listeners hear of edits even to searches that are not current.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform;
using Lantedor.Platform.Common;
using Lantedor.Platform.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// TypedField's TypedFieldItemRangeDateTime class.
    /// </summary>
    public sealed class TypedFieldItemRangeDateTime : TypedFieldItemRangeBase
    {
        #region Nested classes

        /// <summary>
        /// TypedField's DateSearchBase class.
        /// </summary>
        public abstract class DateSearchBase : DependencyObject
        {
            /// <summary>
            /// Raised through OnDateSearchPropertyValueChanged whenever a dependency property
            /// registered with that callback changes value.
            /// </summary>
            public event EventHandler<EventArgs> DateSearchValueChanged;
            internal abstract void ResetToDefaultValue();

            protected void OnDateSearchValueChanged()
            {
                if (DateSearchValueChanged != null)
                {
                    DateSearchValueChanged(this, new EventArgs());
                }
            }

            /// <summary>
            /// Shared change callback for the subclasses' dependency properties. WPF calls it only
            /// when the effective value actually changes, so setting the same value again raises
            /// nothing.
            /// </summary>
            protected static void OnDateSearchPropertyValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                // The as cast makes the callback ignore any other DependencyObject type.
                var dateSearch = sender as DateSearchBase;
                if (dateSearch != null)
                {
                    dateSearch.OnDateSearchValueChanged();
                }
            }

            /// <summary>
            /// Fills the given range in place and returns it, so the caller supplies an empty range
            /// with the field id and type already set.
            /// </summary>
            internal abstract ITypedFieldRange ToTypedFieldRange(CustomFieldRange<DateTime> emptyCustomFieldRangeDateTime);
        }

        /// <summary>
        /// TypedField's RelativeDateSearch class.
        /// </summary>
        public class RelativeDateSearch : DateSearchBase
        {
            /// <summary>
            /// Both properties use the shared callback, so editing Quanta or TimeUnit raises
            /// DateSearchValueChanged.
            /// </summary>
            public static readonly DependencyProperty QuantaProperty = DependencyProperty.Register(
                "Quanta",
                typeof(int),
                typeof(RelativeDateSearch),
                new UIPropertyMetadata(QuantaDefault, OnDateSearchPropertyValueChanged));

            public static readonly DependencyProperty TimeUnitProperty = DependencyProperty.Register(
                "TimeUnit",
                typeof(RelativeTimeUnit),
                typeof(RelativeDateSearch),
                new UIPropertyMetadata(TimeUnitDefault, OnDateSearchPropertyValueChanged));

            private const int QuantaDefault = 1;
            private const RelativeTimeUnit TimeUnitDefault = RelativeTimeUnit.Month;

            public int Quanta
            {
                get { return (int)GetValue(QuantaProperty); }
                set
                {
                    SetValue(QuantaProperty, value);
                }
            }

            public RelativeTimeUnit TimeUnit
            {
                get { return (RelativeTimeUnit)GetValue(TimeUnitProperty); }
                set
                {
                    SetValue(TimeUnitProperty, value);
                }
            }

            /// <summary>
            /// True for the search into the future, whose range runs from now to the quanta ahead.
            /// </summary>
            internal bool IsInFuture { get; set; }

            /// <summary>
            /// Restores Quanta 1 and TimeUnit Month, the same values the dependency properties
            /// start with.
            /// </summary>
            internal override void ResetToDefaultValue()
            {
                Quanta = QuantaDefault;
                TimeUnit = TimeUnitDefault;
            }

            /// <summary>
            /// The span is Quanta times the tick count that TimeHelper returns for TimeUnit. A
            /// future search gets the half-open window [now, now + span). A past search gets only
            /// the lower bound now − span and leaves the upper bound as the caller supplied it.
            /// Both read the clock in UTC.
            /// </summary>
            internal override ITypedFieldRange ToTypedFieldRange(CustomFieldRange<DateTime> customFieldRangeDateTime)
            {
                if (IsInFuture)
                {
                    // A single UtcNow read keeps both bounds derived from the same instant.
                    DateTime now = DateTime.UtcNow;
                    customFieldRangeDateTime.LowerBound = now;
                    customFieldRangeDateTime.LowerBoundOperator = FieldRangeType.GreaterThanOrEquals;
                    customFieldRangeDateTime.UpperBound = now.Add(new TimeSpan(Quanta * TimeHelper.GetTickCountPerTimeUnit(TimeUnit)));
                    customFieldRangeDateTime.UpperBoundOperator = FieldRangeType.LessThan;
                    return customFieldRangeDateTime;
                }

                // Quanta 3, with TimeHelper returning N ticks for the unit, gives a lower bound 3N
                // ticks before now.
                DateTime dateTimeFrom = DateTime.UtcNow.Subtract(new TimeSpan(Quanta * TimeHelper.GetTickCountPerTimeUnit(TimeUnit)));
                customFieldRangeDateTime.LowerBound = dateTimeFrom;
                customFieldRangeDateTime.LowerBoundOperator = FieldRangeType.GreaterThanOrEquals;

                return customFieldRangeDateTime;
            }
        }

        /// <summary>
        /// TypedField's AbsoluteDateSearch class.
        /// </summary>
        public class AbsoluteDateSearch : DateSearchBase
        {
            public static readonly DependencyProperty IsFromProperty = DependencyProperty.Register(
                "IsFrom",
                typeof(bool),
                typeof(AbsoluteDateSearch),
                new UIPropertyMetadata(IsFromDefault, OnDateSearchPropertyValueChanged));

            /// <summary>
            /// IsFromTimeSet and IsToTimeSet have no change callback, so setting them raises no
            /// DateSearchValueChanged. ToTypedFieldRange does not read them either.
            /// </summary>
            public static readonly DependencyProperty IsFromTimeSetProperty = DependencyProperty.Register(
                "IsFromTimeSet",
                typeof(bool),
                typeof(AbsoluteDateSearch));

            public static readonly DependencyProperty IsToProperty = DependencyProperty.Register(
                "IsTo",
                typeof(bool),
                typeof(AbsoluteDateSearch),
                new UIPropertyMetadata(IsToDefault, OnDateSearchPropertyValueChanged));

            public static readonly DependencyProperty IsToTimeSetProperty = DependencyProperty.Register(
                "IsToTimeSet",
                typeof(bool),
                typeof(AbsoluteDateSearch));

            public static readonly DependencyProperty TimeFromProperty = DependencyProperty.Register(
                "TimeFrom",
                typeof(DateTime),
                typeof(AbsoluteDateSearch),
                new UIPropertyMetadata(TimeFromDefault, OnDateSearchPropertyValueChanged));

            public static readonly DependencyProperty TimeToProperty = DependencyProperty.Register(
                "TimeTo",
                typeof(DateTime),
                typeof(AbsoluteDateSearch),
                new UIPropertyMetadata(TimeToDefault, OnDateSearchPropertyValueChanged));

            private const bool IsFromDefault = true;
            private const bool IsToDefault = true;
            /// <summary>
            /// The date defaults are properties, evaluated on each read. The dependency property
            /// metadata captures them once, when the type is initialized, while ResetToDefaultValue
            /// reads the current day.
            /// </summary>
            private static DateTime TimeFromDefault { get { return DateTime.Now.Date; } }
            /// <summary>
            /// Midnight of tomorrow minus one millisecond, which is 23:59:59.999 today in local
            /// time.
            /// </summary>
            private static DateTime TimeToDefault { get { return DateTime.Now.Date.AddDays(1).AddMilliseconds(-1); } }

            public bool IsFrom
            {
                get { return (bool)GetValue(IsFromProperty); }
                set
                {
                    SetValue(IsFromProperty, value);
                }
            }

            public bool IsFromTimeSet
            {
                get { return (bool)GetValue(IsFromTimeSetProperty); }
                set
                {
                    SetValue(IsFromTimeSetProperty, value);
                }
            }

            public bool IsTo
            {
                get { return (bool)GetValue(IsToProperty); }
                set
                {
                    SetValue(IsToProperty, value);
                }
            }

            public bool IsToTimeSet
            {
                get { return (bool)GetValue(IsToTimeSetProperty); }
                set
                {
                    SetValue(IsToTimeSetProperty, value);
                }
            }

            public DateTime TimeFrom
            {
                get { return (DateTime)GetValue(TimeFromProperty); }
                set
                {
                    SetValue(TimeFromProperty, value);
                }
            }

            public DateTime TimeTo
            {
                get { return (DateTime)GetValue(TimeToProperty); }
                set
                {
                    SetValue(TimeToProperty, value);
                }
            }

            /// <summary>
            /// Any value that differs from the current one raises DateSearchValueChanged through
            /// its callback.
            /// </summary>
            internal override void ResetToDefaultValue()
            {
                IsFrom = IsFromDefault;
                IsTo = IsToDefault;
                TimeFrom = TimeFromDefault.ToLocalTime();
                TimeTo = TimeToDefault.ToLocalTime();
            }

            /// <summary>
            /// With both flags set, the range is [TimeFrom, TimeTo], inclusive at both ends. IsFrom
            /// alone gives TimeFrom as an inclusive lower bound only. IsTo alone stores TimeTo in
            /// the lower bound slot with the LessThanOrEquals operator, so the upper limit travels
            /// through the lower bound fields. With neither flag set, the lower bound is the local
            /// now with operator None.
            /// </summary>
            internal override ITypedFieldRange ToTypedFieldRange(CustomFieldRange<DateTime> customFieldRangeDateTime)
            {
                if (IsFrom)
                {
                    customFieldRangeDateTime.LowerBound = TimeFrom;
                    customFieldRangeDateTime.LowerBoundOperator = FieldRangeType.GreaterThanOrEquals;

                    if (IsTo)
                    {
                        customFieldRangeDateTime.UpperBound = TimeTo;
                        customFieldRangeDateTime.UpperBoundOperator = FieldRangeType.LessThanOrEquals;
                    }
                }
                else
                {
                    if (IsTo)
                    {
                        customFieldRangeDateTime.LowerBound = TimeTo;
                        customFieldRangeDateTime.LowerBoundOperator = FieldRangeType.LessThanOrEquals;
                    }
                    else
                    {
                        // DateTime.Now here is local time, unlike the UTC values used by the
                        // relative searches.
                        customFieldRangeDateTime.LowerBound = DateTime.Now;
                        customFieldRangeDateTime.LowerBoundOperator = FieldRangeType.None;
                    }
                }

                return customFieldRangeDateTime;
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// The search whose range ToTypedFieldRange builds. It is set by OnDateTimeRangeTypeChanged
        /// and by ResetToDefaultValue.
        /// </summary>
        private DateSearchBase m_currentSearchData;
        private RelativeDateSearch m_relativeDate;
        private RelativeDateSearch m_relativeInFutureDate;
        private AbsoluteDateSearch m_absoluteDate;
        #endregion

        #region Public properties

        public RelativeDateSearch RelativeDate
        {
            get { return m_relativeDate; }
        }

        public RelativeDateSearch RelativeDateInFuture
        {
            get { return m_relativeInFutureDate; }
        }

        public AbsoluteDateSearch AbsoluteDate
        {
            get { return m_absoluteDate; }
        }

        /// <summary>
        /// Always null; the chosen range is read through ToTypedFieldRange instead.
        /// </summary>
        public override object Value
        {
            get { return null; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The three searches must exist before OnDateTimeRangeTypeChanged runs, because it picks
        /// one of them through the properties. That call also raises OnPropertyValueChanged during
        /// construction.
        /// </summary>
        public TypedFieldItemRangeDateTime(Guid guidValue)
            : base(guidValue, CustomFieldType.DateTime)
        {
            m_relativeDate = new RelativeDateSearch();
            // Only this instance sets IsInFuture, so it alone builds a forward window.
            m_relativeInFutureDate = new RelativeDateSearch { IsInFuture = true };
            m_absoluteDate = new AbsoluteDateSearch();
            OnDateTimeRangeTypeChanged();

            m_relativeDate.DateSearchValueChanged += InternalDateSearchValueChanged;
            m_relativeInFutureDate.DateSearchValueChanged += InternalDateSearchValueChanged;
            m_absoluteDate.DateSearchValueChanged += InternalDateSearchValueChanged;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Every search is reset, even those that are not current, so switching types later shows
        /// defaults everywhere.
        /// </summary>
        public override void ResetToDefaultValue()
        {
            RelativeDate.ResetToDefaultValue();
            RelativeDateInFuture.ResetToDefaultValue();
            AbsoluteDate.ResetToDefaultValue();

            // Falls back to the default range type, Relative, and to its relative search, so the
            // built range matches the type.
            DateTimeRangeType = DateTimeRangeType.Relative;
            m_currentSearchData = RelativeDate;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Builds a new range on each call with this field's GuidValue and the DateTime type, and
        /// lets the current search fill it. Returns null when no search is current.
        /// </summary>
        public override ITypedFieldRange ToTypedFieldRange()
        {
            ITypedFieldRange result = null;

            if (m_currentSearchData != null)
            {
                var customFieldRangeDateTime = new CustomFieldRange<DateTime>(GuidValue, CustomFieldType.DateTime);
                result = m_currentSearchData.ToTypedFieldRange(customFieldRangeDateTime);
            }

            return result;
        }

        /// <summary>
        /// Any type other than Absolute or Relative selects the future search. A change notice
        /// follows because switching searches changes the built range even when no value was
        /// edited.
        /// </summary>
        protected override void OnDateTimeRangeTypeChanged()
        {
            if (DateTimeRangeType == DateTimeRangeType.Absolute)
            {
                m_currentSearchData = AbsoluteDate;
            }
            else if (DateTimeRangeType == DateTimeRangeType.Relative)
            {
                m_currentSearchData = RelativeDate;
            }
            else
            {
                m_currentSearchData = RelativeDateInFuture;
            }

            OnPropertyValueChanged(this, new DependencyPropertyChangedEventArgs());
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Forwards an edit in any of the three searches, current or not, as a value change of this
        /// item.
        /// </summary>
        private void InternalDateSearchValueChanged(object sender, EventArgs e)
        {
            OnPropertyValueChanged(this, new DependencyPropertyChangedEventArgs());
        }

        #endregion

        #region Finalizer

        /// <summary>
        /// Detaches this item from each search's event and drops the references, skipping any
        /// reference that is already null.
        /// </summary>
        ~TypedFieldItemRangeDateTime()
        {
            if (m_relativeDate != null)
            {
                m_relativeDate.DateSearchValueChanged -= InternalDateSearchValueChanged;
                m_relativeDate = null;
            }

            if (m_relativeInFutureDate != null)
            {
                m_relativeInFutureDate.DateSearchValueChanged -= InternalDateSearchValueChanged;
                m_relativeInFutureDate = null;
            }

            if (m_absoluteDate != null)
            {
                m_absoluteDate.DateSearchValueChanged -= InternalDateSearchValueChanged;
                m_absoluteDate = null;
            }
        }

        #endregion
    }
}
