using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// TypedFieldItemDecimal is business object that model one Decimal field
    /// It is offering edit capacities and Typed field display supports
    /// </summary>
    internal class TypedFieldItemDecimal : TypedFieldItemValueBase, IDataErrorInfo
    {
        #region Public Dependency properties

        #region Public Static Fields

        /// <summary>
        /// Identifies the Double dependency property.
        /// </summary>
        /// <returns>Returns:The property registered as
        /// Double.</returns>
        internal static readonly DependencyProperty DoubleValueProperty = DependencyProperty.Register(
            "DoubleValue", typeof(double), typeof(TypedFieldItemDecimal),
            new PropertyMetadata(0.0, OnPropertyValueChanged, OnPropertyValueCoerceValue));

        /// <summary>
        /// Identifies the DoubleValueText dependency property.
        /// </summary>
        /// <returns>Returns:The property registered as DoubleValueText.</returns>
        internal static readonly DependencyProperty DoubleValueTextProperty = DependencyProperty.Register(
            "DoubleValueText", typeof(string), typeof(TypedFieldItemDecimal),
            new PropertyMetadata(string.Empty, OnPropertyValueChanged, OnDoubleValueTextCoerceValue));

        /// <summary>
        /// Identifies the maximum length dependency property.
        /// </summary>
        /// <returns>Returns:The property registered as MaxLength.</returns>
        internal static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(
            "MaxLength", typeof(int), typeof(TypedFieldItemDecimal), new PropertyMetadata(500));

        /// <summary>
        /// Identifies the tooltip text dependency property.
        /// </summary>
        /// <returns>Returns:The property registered as TooltipText.</returns>
        internal static readonly DependencyProperty TooltipTextProperty = DependencyProperty.Register(
            "TooltipText", typeof(string), typeof(TypedFieldItemDecimal), new PropertyMetadata(string.Empty));

        #endregion

        #endregion Public Dependency properties

        #region Public constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guidValue">guid for the property</param>
        public TypedFieldItemDecimal(System.Guid guidValue)
            : base(guidValue, CustomFieldType.Double)
        {
        }

        #endregion

        /// <summary>
        /// Convert the default value and set the value
        /// </summary>
        public override void ResetToDefaultValue()
        {
            // Zero is used when the default is null or unparsable.
            var value = 0.0;
            if (DefaultValue != null)
            {
                // String defaults are parsed with the invariant culture, so "1.5" reads the same
                // in every locale.
                if (DefaultValue is double number)
                {
                    value = number;
                }
                else if (double.TryParse(DefaultValue.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out var convertedValue))
                {
                    value = Convert.ToDouble(DefaultValue, CultureInfo.InvariantCulture);
                }
            }

            SetValue(value);
        }


        #region Public properties

        /// <summary>
        /// Get or set the Double value
        /// </summary>
        internal double DoubleValue
        {
            get
            {
                return (double)GetValue(DoubleValueProperty);
            }

            set
            {
                SetValue(DoubleValueProperty, value);
            }
        }

        /// <summary>
        /// Get or set the Double value as a string
        /// </summary>
        internal string DoubleValueText
        {
            get
            {
                return (string)GetValue(DoubleValueTextProperty);
            }

            set
            {
                SetValue(DoubleValueTextProperty, value);
            }
        }

        /// <summary>
        /// Get or set the maximum length of this propertiy
        /// </summary>
        internal int MaxLength
        {
            get
            {
                return (int)GetValue(MaxLengthProperty);
            }

            set
            {
                SetValue(MaxLengthProperty, value);
            }
        }

        /// <summary>
        /// Get or set the tooltip text for this propertiy
        /// </summary>
        internal string TooltipText
        {
            get
            {
                return (string)GetValue(TooltipTextProperty);
            }

            set
            {
                SetValue(TooltipTextProperty, value);
            }
        }

        public override object Value
        {
            get
            {
                return this.DoubleValue;
            }
        }

        #endregion

        #region IDataErrorInfo implementation

        /// <summary>
        /// No global error is trapped.
        /// </summary>
        public string Error
        {
            // Null means no object-level error; only per-property errors are reported.
            get { return null; }
        }

        /// <summary>
        /// Validate the given property.
        /// </summary>
        /// <param name="field">string description of property to validate</param>
        /// <returns>string empty or error message</returns>
        public string this[string field]
        {
            get
            {
                // Only the text is validated, in the current culture, matching how it is shown;
                // empty text counts as invalid.
                if (field == DoubleValueTextProperty.Name)
                {
                    var value = 0.0;
                    if (string.IsNullOrEmpty(DoubleValueText) || 
                        !double.TryParse(DoubleValueText, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                    {
                        // The tooltip shows the error while invalid and the text itself otherwise.
                        TooltipText = TLanguage.GetString(ResourcesID.NotValidNumericalValue);
                        return TLanguage.GetString(ResourcesID.NotValidNumericalValue);
                    }
                }
                TooltipText = DoubleValueText;
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// set the value for Decimal business object from core structure value
        /// </summary>
        /// <param name="keyPair">reference on structure containing the field value</param>
        public override void SetValue(XmlCustomField.ColumnKeyPair keyPair)
        {
            DoubleValue = keyPair.DoubleValue;
            // The text is kept in step with the number so the editor shows the loaded value in the
            // user's culture.
            DoubleValueText = Convert.ToString(keyPair.DoubleValue, CultureInfo.CurrentCulture.NumberFormat);
        }

        /// <summary>
        /// Set the value
        /// </summary>
        /// <param name="value">input value</param>
        public override void SetValue(object value)
        {
            // Only a boxed double is accepted; an int or decimal throws.
            if (value is double)
            {
                DoubleValue = (double)value;
                DoubleValueText = Convert.ToString(value, CultureInfo.CurrentCulture.NumberFormat);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Puts the value of this field structure
        /// </summary>
        /// <param name="keyPair">structure to be asssigned</param>
        protected override void GetValue(ref XmlCustomField.ColumnKeyPair keyPair)
        {
            keyPair.DoubleValue = this.DoubleValue;
        }

        #region Private methods

        /// <summary>
        /// Coercion is used as a hook: every text change is parsed and may update DoubleValue and
        /// IsValid. A null value makes ToString throw.
        /// </summary>
        private static object OnDoubleValueTextCoerceValue(DependencyObject sender, object value)
        {
            if (sender is TypedFieldItemDecimal source)
            {
                source.OnDoubleValueTextCoerced(value);
            }
            return value.ToString();
        }

        private void OnDoubleValueTextCoerced(object proposedValue)
        {
            double dblValue ;
            // On a parse failure DoubleValue keeps its last good value and only IsValid turns
            // false.
            if (double.TryParse((string)proposedValue, NumberStyles.Float, CultureInfo.CurrentCulture, out dblValue))
            {
                DoubleValue = dblValue;
                IsValid = true;
            }
            else
            {
                IsValid = false;
            }
        }

        /// <summary>
        /// Provides access to the OnValueCoerceValue. Derived classes should override thenn method 
        /// which is only accessible through the dependecy property signature */
        /// </summary>
        /// <param name="baseValue">reference to the value to be coerced</param>
        protected virtual object OnValueCoerceValue(object baseValue)
        {
            // Base hook does no coercion; TypedFieldItemDecimalList narrows values to its allowed
            // list.
            return baseValue;
        }

        private static object OnPropertyValueCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is TypedFieldItemDecimal source)
            {
                return source.OnValueCoerceValue(baseValue);
            }
            return baseValue;
        }

        #endregion
    }
}
