/*
 * Holds a date-only custom field value in a dependency property, with DateTime.MinValue as the
 * forbidden, not-set value. ResetToDefaultValue turns the default value into a date, whether it is
 * a long tick count, a date string or a numeric string. Values travel in and out through
 * ColumnKeyPair and SetValue, and a mandatory field is valid only with a date other than MinValue.
 * Switching mandatory or pressing the edit button sets the date through SetValue.
 */
using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    internal class TypedFieldItemDate : TypedFieldItemValueBase
    {
        public static readonly DependencyProperty DateValueProperty =
            DependencyProperty.Register("DateValue", typeof(DateTime), typeof(TypedFieldItemDate), new PropertyMetadata(OnPropertyValueChanged));
        
        /// <summary>
        /// The argument goes to the DateTime(long ticks) constructor, so it is read as ticks and
        /// the time of day is dropped; out-of-range values throw ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime MillisecondsToDate(long milliseconds)
        {
            return new DateTime(milliseconds).Date;
        }

        public DateTime DateValue
        {
            get { return (DateTime)GetValue(DateValueProperty); }
            set { SetValue(DateValueProperty, value); }
        }

        public override object Value => DateValue;

        public override string ValueAsText => DateValue.ToShortDateString();

        public override object DefaultForbiddenValue => DateTime.MinValue;
        
        public TypedFieldItemDate(Guid guidValue) : base(guidValue, Sentinel.Common.Interfaces.CustomFields.CustomFieldType.Date)
        {
            DateValue = DateTime.MinValue;
        }

        public override void ResetToDefaultValue()
        { 
            long millisecondValue;
            // A long is used directly; otherwise a date string gives its midnight ticks, then a
            // numeric string is parsed as ticks. Anything else gives MinValue for mandatory
            // fields, which therefore start unset, or the current time.
            if (DefaultValue is long)
            {
                millisecondValue = (long)DefaultValue;
            }
            else if (DefaultValue != null && DateTime.TryParse(DefaultValue.ToString(), out DateTime parsedDate))
            {
                millisecondValue = parsedDate.Date.Ticks;
            }
            else if (DefaultValue == null || !long.TryParse(DefaultValue.ToString(), out millisecondValue))
            {
                millisecondValue = IsMandatory ? DateTime.MinValue.Ticks : DateTime.Now.Ticks;
            }
            
            SetValue(MillisecondsToDate(millisecondValue));
        }
        
        public override void SetValue(Sentinel.Common.XmlBusinessObjects.CustomField.XmlCustomField.ColumnKeyPair keyPair)
        {
            DateValue = keyPair.DateValue;
        }

        public override void SetValue(object value)
        {
            if(value is DateTime)
            {
                DateValue = (DateTime)value;
                return;
            }
            // Anything that is not a DateTime, including null, throws.
            throw new ArgumentOutOfRangeException();
        }

        public override bool IsValueValid()
        {
            return base.IsValueValid() && (!IsMandatory || DateValue != DateTime.MinValue);
        }

        protected override void GetValue(ref Sentinel.Common.XmlBusinessObjects.CustomField.XmlCustomField.ColumnKeyPair keyPair)
        {
            keyPair.DateValue = DateValue;
        }

        protected override void OnIsMandatoryChanged()
        {
            base.OnIsMandatoryChanged();
            // Clearing to MinValue happens only in configuration mode and only while
            // HasCurrentlyDefaultForbiddenValue is false; becoming optional always sets the
            // current time.
            if (IsMandatory && IsConfigurationMode && !HasCurrentlyDefaultForbiddenValue)
            {
                SetValue(DateTime.MinValue);
            }
            else if (!IsMandatory)
            {
                // This is done this way with the setter because the OnPropertyValueChange will never be called otherwise (the only way to reset the value).
                SetValue(DateTime.Now);
            }
        }

        protected internal override void OnEditValueClicked()
        {
            // This is done this way with the setter because the OnPropertyValueChange will never be called otherwise (the only way to reset the value).
            SetValue(DateTime.Now);
        }
    }
}
