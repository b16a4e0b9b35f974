/*
 * Holds a numeric custom field as an int dependency property, defaulting to 0, that is both the
 * field value and the column value. Every assignment passes through a coerce callback that
 * forwards to the virtual OnValueCoerceValue, so subclasses can restrict the stored values. Here
 * that hook returns each value unchanged.
 */
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    internal class TypedFieldItemNumeric : TypedFieldItemValueBase
    {
        public int Int32Value
        {
            get
            {
                return (int)GetValue(Int32ValueProperty);
            }
            set
            {
                SetValue(Int32ValueProperty, value);
            }
        }

        public override object Value
        {
            get
            {
                return Int32Value;
            }
        }

        public TypedFieldItemNumeric(Guid guidValue)
            : base(guidValue, CustomFieldType.Numeric)
        {
        }

        /// <summary>
        /// An int default is used as is. Any other default is parsed from its text, and a failed
        /// parse or a null default yields 0; for example, "42" gives 42 and "abc" gives 0.
        /// </summary>
        public override void ResetToDefaultValue()
        {
            int value = 0;
            if (DefaultValue != null)
            {
                if (DefaultValue is int)
                {
                    value = (int)DefaultValue;
                }
                else
                {
                    int.TryParse(DefaultValue.ToString(), out value);
                }
            }
            SetValue(value);
        }

        public override void SetValue(XmlCustomField.ColumnKeyPair keyPair)
        {
            Int32Value = keyPair.Int32Value;
        }

        /// <summary>
        /// Only a boxed int is accepted. A long, a string such as "5", or null throws.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value is int)
            {
                Int32Value = (int)value;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        protected override void GetValue(ref XmlCustomField.ColumnKeyPair keyPair)
        {
            keyPair.Int32Value = Int32Value;
        }

        /// <summary>
        /// Hook that lets subclasses replace a value before it is stored; the result becomes
        /// Int32Value.
        /// </summary>
        protected virtual object OnValueCoerceValue(object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        /// Static coerce callback that WPF calls on each assignment; the instance decides the
        /// stored value.
        /// </summary>
        private static object OnPropertyValueCoerceValue(DependencyObject d, object baseValue)
        {
            TypedFieldItemNumeric typedField = d as TypedFieldItemNumeric;
            if (typedField != null)
            {
                return typedField.OnValueCoerceValue(baseValue);
            }
            else
            {
                return baseValue;
            }
        }

        public static readonly DependencyProperty Int32ValueProperty = DependencyProperty.Register("Int32Value", typeof(int), typeof(TypedFieldItemNumeric), new PropertyMetadata(0, new PropertyChangedCallback(TypedFieldItem.OnPropertyValueChanged), new CoerceValueCallback(OnPropertyValueCoerceValue)));
    }
}
