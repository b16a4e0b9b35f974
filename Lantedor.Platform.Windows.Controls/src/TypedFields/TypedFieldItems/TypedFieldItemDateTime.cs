using System;
using System.ComponentModel;
using System.Windows;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// TypedFieldItemDateTime is business object that model one DateTime field
    /// It is offering edit capacities and Typed field display supports
    /// </summary>
    internal class TypedFieldItemDateTime : TypedFieldItemValueBase
    {

        #region Public constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guidValue">guid of the property</param>
        public TypedFieldItemDateTime(System.Guid guidValue)
            : base(guidValue, CustomFieldType.DateTime)
        {
            // MinValue is the "no date" marker that mandatory validation and DefaultForbiddenValue
            // test against.
            DateTimeValue = DateTime.MinValue;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert milliseconds to DateTime value
        /// </summary>
        public static DateTime MillisecondsToDateTime(long milliseconds)
        {
            // The argument is used as ticks (100 ns units), not milliseconds; callers pass Ticks
            // values, so the two must stay consistent.
            return new DateTime(milliseconds);
        }

        #endregion

        #region Public properties

        public DateTime DateTimeValue
        {
            get
            {
                return (DateTime)GetValue(DateTimeValueProperty);
            }

            set
            {
                SetValue(DateTimeValueProperty, value);
            }
        }

        public override object Value
        {
            get
            {
                return DateTimeValue;
            }
        }

        /// <summary>
        /// MinValue is the placeholder a mandatory field shows until a real date is chosen.
        /// </summary>
        public override object DefaultForbiddenValue
        {
            get
            {
                return DateTime.MinValue;
            }
        }

        #endregion

        /// <summary>
        /// Convert the default value and set the value 
        /// </summary>
        public override void ResetToDefaultValue()
        {
            // A DateTime default is used directly, shifted to local time.
            if(DefaultValue is DateTime)
            {
                SetValue(((DateTime)DefaultValue).ToLocalTime());
                return;
            }

            long milliseconds;
            if (DefaultValue is long)
            {
                milliseconds = (long)DefaultValue;
            }
            else if (DefaultValue != null && DateTime.TryParse(DefaultValue.ToString(), out DateTime dateTimeValue))
            {
                // A parsed date string is carried on as ticks so it goes through the same
                // conversion as a numeric default.
                milliseconds = dateTimeValue.Ticks;
            }
            else if (DefaultValue == null || !long.TryParse(DefaultValue.ToString(), out milliseconds))
            {
                // Without a usable default, a mandatory field gets the empty MinValue marker so
                // validation fails until a date is picked; an optional field gets the current
                // time.
                SetValue(IsMandatory ? DateTime.MinValue : DateTime.Now);
                return;
            }
            // ToLocalTime on a DateTime of unspecified kind treats it as UTC.
            SetValue(MillisecondsToDateTime(milliseconds).ToLocalTime());
        }

        /// <summary>
        /// set the value for DateTime business object from core structure value
        /// </summary>
        /// <param name="keyPair">reference on structure containing the field value</param>
        public override void SetValue(XmlCustomField.ColumnKeyPair keyPair)
        {
            DateTimeValue = keyPair.DateTimeValue;
        }

        /// <summary>
        /// set the dateTime value from value
        /// </summary>
        /// <param name="value">the DateTime value</param>
        public override void SetValue(object value)
        {
            if (value is System.DateTime)
            {
                DateTimeValue = (System.DateTime) value;
                return;
            }
            
            throw new System.ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Check if the value is valid and, when the field is mandatory, that a date is set
        /// </summary>
        /// <returns></returns>
        public override bool IsValueValid()
        {
            // A mandatory field is invalid while it still holds MinValue.
            return base.IsValueValid() && (!IsMandatory || DateTimeValue != DateTime.MinValue);
        }

        /// <summary>
        /// Puts the value of this field structure
        /// </summary>
        /// <param name="keyPair">structure to be asssigned</param>
        protected override void GetValue(ref XmlCustomField.ColumnKeyPair keyPair)
        {
            keyPair.DateTimeValue = this.DateTimeValue;
        } 

        /// <summary>
        /// Provides access to the OnValueCoerceValue. Derived classes should override thenn method 
        /// which is only accessible through the dependecy property signature */
        /// </summary>
        /// <param name="baseValue">reference to the value to be coerced</param>
        protected virtual object OnValueCoerceValue(object baseValue)
        {
            // Base hook does no coercion; TypedFieldItemDateTimeList narrows values to its allowed
            // list.
            return baseValue;
        }

        #region private methods

        /// <summary>
        /// Static coerce callback required by the dependency property metadata; forwards to the
        /// virtual hook so derived types can coerce.
        /// </summary>
        private static object OnPropertyValueCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is TypedFieldItemDateTime source)
            {
                return source.OnValueCoerceValue(baseValue);
            }

            return baseValue;
        } 

        #endregion

        protected override void OnIsMandatoryChanged()
        {
            base.OnIsMandatoryChanged();

            // In configuration mode a mandatory field is cleared to MinValue unless the user has
            // already set a date through the edit command.
            if (IsMandatory && IsConfigurationMode && !HasCurrentlyDefaultForbiddenValue)
            {
                SetValue(DateTime.MinValue);
            }
            // if it is not mandatory then we need to fill with the current time
            else if(!IsMandatory)
            {
                // An optional field must never keep the MinValue marker, so it is given the
                // current time.
                SetValue(DateTime.Now);
            }
        }

        protected internal override void OnEditValueClicked()
        {
            // Clicking edit starts from the current time.
            SetValue(DateTime.Now);
        }

        #region Public Static Fields

        /// <summary>
        /// Identifies the DateTime dependency property.
        /// </summary>
        /// <returns>Returns:The property registered as
        /// DateTime.</returns>
        public static readonly DependencyProperty DateTimeValueProperty = DependencyProperty.Register(
            "DateTimeValue", typeof(DateTime), typeof(TypedFieldItemDateTime), new UIPropertyMetadata(default(DateTime), OnPropertyValueChanged, OnPropertyValueCoerceValue));

        #endregion
    }
}
