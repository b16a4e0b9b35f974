/*
 * Holds a text custom field as a string dependency property that is both the field value and the
 * column value. Assignments pass through a coerce callback that calls the virtual
 * OnValueCoerceValue, which subclasses use to restrict the text; the base version returns it
 * unchanged. A mandatory field rejects empty text and is cleared when it becomes mandatory.
 */
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// Represents the CustomFieldItemText
    /// </summary>
    public class TypedFieldItemText : TypedFieldItemValueBase
    {
        private static object OnPropertyValueCoerceValue(DependencyObject d, object baseValue)
        {
            TypedFieldItemText typedField = d as TypedFieldItemText;
            if (typedField != null)
            {
                return typedField.OnValueCoerceValue(baseValue);
            }
            else
            {
                return baseValue;
            }
        }
        internal static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(TypedFieldItemText), new PropertyMetadata(500));
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// The property's default is null, but the constructor sets the empty string, so a new
        /// field starts empty rather than null.
        /// </summary>
        internal static readonly DependencyProperty StringValueProperty = DependencyProperty.Register("StringValue", typeof(string), typeof(TypedFieldItemText), new PropertyMetadata(null, new PropertyChangedCallback(TypedFieldItem.OnPropertyValueChanged)) { CoerceValueCallback = new CoerceValueCallback(OnPropertyValueCoerceValue) });
        internal string StringValue
        {
            get { return (string)GetValue(StringValueProperty); }
            set { SetValue(StringValueProperty, value); }
        }

        public override object Value
        {
            get
            {
                return StringValue;
            }
        }

        public TypedFieldItemText(Guid guidValue)
            : base(guidValue, CustomFieldType.Text)
        {
            StringValue = string.Empty;
        }

        /// <summary>
        /// A mandatory field needs non-empty text, so both null and "" fail.
        /// </summary>
        public override bool IsValueValid()
        {
            if (IsMandatory)
            {
                return !string.IsNullOrEmpty(StringValue);
            }

            return base.IsValueValid();
        }

        /// <summary>
        /// Uses the default's text form, or the empty string when there is no default. Subclass
        /// coercion still applies to the result.
        /// </summary>
        public override void ResetToDefaultValue()
        {
            string value = string.Empty;

            if (DefaultValue != null)
            {
                value = DefaultValue.ToString();
            }
            SetValue(value);
        }

        public override void SetValue(XmlCustomField.ColumnKeyPair keyPair)
        {
            StringValue = keyPair.StringValue;
        }

        /// <summary>
        /// Only strings are accepted; null does not count as a string here and throws.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value is string)
            {
                StringValue = (string)value;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        protected override void GetValue(ref XmlCustomField.ColumnKeyPair keyPair)
        {
            keyPair.StringValue = StringValue;
        }

        protected virtual object OnValueCoerceValue(object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        /// Becoming mandatory clears the text so the user must enter it. Becoming optional keeps
        /// the current text.
        /// </summary>
        protected override void OnIsMandatoryChanged()
        {
            if (IsMandatory)
            {
                SetValue(string.Empty);
            }
        }
    }
}
