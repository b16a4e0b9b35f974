/*
 * Limits a date field to a fixed set of allowed dates. SetValueList turns the raw strings into
 * local DateTime entries. The inherited DateTimeValue coercion hook is overridden so a value
 * outside the list snaps to the first entry. The exception is MinValue on a mandatory field, which
 * means no date has been chosen. SelectedDateTimeValue is a separate selection property whose
 * change handler copies the selection into DateTimeValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// TypedFieldItemDateTimeList is a business object that models one dateTime field
    /// It is offering edit controls and capacities and support Typed field display
    /// </summary>
    internal class TypedFieldItemDateTimeList : TypedFieldItemDateTime
    {
        #region Dependency Properties

        internal static readonly DependencyProperty DateTimeValueListProperty = DependencyProperty.Register(
            "DateTimeValueList", typeof(List<DateTime>), typeof(TypedFieldItemDateTimeList),
            new UIPropertyMetadata(OnPropertyValueChanged));

        /// <summary>
        /// A change here runs OnSelectedDateTimeValueChanged, which copies the selection into
        /// DateTimeValue.
        /// </summary>
        internal static readonly DependencyProperty SelectedDateTimeValueProperty = DependencyProperty.Register(
            "SelectedDateTimeValue", typeof(DateTime), typeof(TypedFieldItemDateTimeList),
            new PropertyMetadata(default(DateTime), OnPropertySelectedValueChanged));

        #endregion

        #region Public constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guidValue">guid of the property</param>
        public TypedFieldItemDateTimeList(System.Guid guidValue)
            : base(guidValue)
        {
            HasDefaultValueList = true;
        }

        #endregion

        #region Public properties

        internal DateTime SelectedDateTimeValue
        {
            get
            {
                return (DateTime)GetValue(SelectedDateTimeValueProperty);
            }

            set
            {
                SetValue(SelectedDateTimeValueProperty, value);
            }
        }

        internal List<DateTime> DateTimeValueList
        {
            get
            {
                return (List<DateTime>)GetValue(DateTimeValueListProperty);
            }

            set
            {
                SetValue(DateTimeValueListProperty, value);
            }
        } 
        #endregion

        #region Internal methods

        /// <summary>
        /// Raises the value changed event to handle the calculation of the validity of the field
        /// </summary>
        private void OnSelectedDateTimeValueChanged()
        {
            // The guard skips the write when the value already matches. SetValue goes through
            // OnValueCoerceValue, so a selection that is not in the list ends up as the first
            // entry.
            if (DateTimeValue != SelectedDateTimeValue)
            {
                SetValue(SelectedDateTimeValue);
                OnValueChanged();
            }
        } 

        #endregion

        #region Privated methods

        private static void OnPropertySelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TypedFieldItemDateTimeList selectedControl)
            {
                selectedControl.OnSelectedDateTimeValueChanged();
            }
        }

        private static List<DateTime> ConvertValues(IEnumerable<string> values)
        {
            var ret = new List<DateTime>();
            foreach (string s in values)
            {
                // Each string must hold an integer, or Convert.ToInt64 throws FormatException.
                // Entries are stored in local time, which is why ResetToDefaultValue compares them
                // against ToLocalTime.
                ret.Add(MillisecondsToDateTime(Convert.ToInt64(s)).ToLocalTime());
            }
            return ret;
        }

        #endregion

        #region Overrides

        protected override object OnValueCoerceValue(object baseValue)
        {
            if (baseValue is DateTime dateTimeValue)
            {
                // A mandatory field keeps MinValue so it can stay empty and fail IsValueValid
                // until a date is picked.
                if(IsMandatory && dateTimeValue == DateTime.MinValue)
                {
                    return dateTimeValue;
                }

                // A null or empty list accepts any value. For example, with the list {d1, d2}, a
                // proposed d3 becomes d1.
                if (DateTimeValueList != null && DateTimeValueList.Count > 0 && !DateTimeValueList.Contains(dateTimeValue))
                {

                    return DateTimeValueList[0];
                }
            }
            return baseValue;
        }

        /// <summary>
        /// The base handler is not called. For a mandatory field the selection is cleared to
        /// MinValue, which the selection handler copies into DateTimeValue; otherwise the default
        /// is applied again.
        /// </summary>
        protected override void OnIsMandatoryChanged()
        {
            if (IsMandatory)
            {
                SelectedDateTimeValue = DateTime.MinValue;
            }
            else
            {
                ResetToDefaultValue();
            }
        }

        public override void ResetToDefaultValue()
        {
            base.ResetToDefaultValue();

            // The base left a mandatory field empty, so it stays empty instead of being forced to
            // a list entry.
            if (IsMandatory && DateTimeValue == DateTime.MinValue)
            {
                return;
            }

            // With no default or no list there is nothing to match against, so the base result
            // stands.
            if(DefaultValue == null || DateTimeValueList == null || DateTimeValueList.Count <= 0)
            {
                return;
            }

            var dateTimeValue = DateTime.Now;
            var isValid = true;
            if (DefaultValue is DateTime dateTime)
            {
                dateTimeValue = dateTime;
            }
            else if (DefaultValue is long longValue)
            {
                dateTimeValue = MillisecondsToDateTime(longValue);
            }
            else if (long.TryParse(DefaultValue.ToString(), out var milliseconds))
            {
                dateTimeValue = MillisecondsToDateTime(milliseconds);
            }
            else
            {
                // A default that is neither a DateTime nor an integer, such as a date string,
                // counts as unusable and selects the first entry.
                isValid = false;
            }
            if (!isValid || !DateTimeValueList.Contains(dateTimeValue.ToLocalTime()))
            {
                // The selection is set before the value so the selector and DateTimeValue both
                // show the first allowed date.
                SelectedDateTimeValue = DateTimeValueList.First();
                SetValue(SelectedDateTimeValue);
            }
        }

        public override void SetValueList(List<string> values)
        {
            // The strings are converted here, so a malformed entry throws at this point rather
            // than later.
            DateTimeValueList = ConvertValues(values);
        }

        #endregion
    }
}
