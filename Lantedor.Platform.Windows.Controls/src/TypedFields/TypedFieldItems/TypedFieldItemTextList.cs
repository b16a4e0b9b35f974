/*
 * Restricts a text custom field to a list of allowed strings unless AllowCustomValue is set. The
 * coerce override maps text that is not in the list to the list's first entry, but lets null
 * through and, for mandatory fields, the empty string. ResetToDefaultValue and
 * OnIsMandatoryChanged choose among an empty prompt, the default and that first entry. Setting
 * IsConfigurationMode applies the default value again.
 */
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    internal class TypedFieldItemTextList : TypedFieldItemText
    {
        private bool m_isConfigurationMode;

        /// <summary>
        /// Uses the same change callback as the value, so replacing the list is reported in the
        /// same way.
        /// </summary>
        internal static readonly DependencyProperty TextValueListProperty = DependencyProperty.Register("TextValueList", typeof(List<string>), typeof(TypedFieldItemTextList), new UIPropertyMetadata(new PropertyChangedCallback(TypedFieldItem.OnPropertyValueChanged)));

        public bool AllowCustomValue { get; set; }

        internal List<string> TextValueList
        {
            get { return (List<string>)GetValue(TextValueListProperty); }
            set { SetValue(TextValueListProperty, value); }
        }

        /// <summary>
        /// Fields in configuration mode ignore default value list
        /// </summary>
        public override bool IsConfigurationMode
        {
            get
            {
                return m_isConfigurationMode;
            }
            // Applies DefaultValue again on every assignment, even an unchanged one, unless the
            // base reports a forbidden default. DefaultValue must then be a string, because
            // SetValue(object) throws for anything else, null included.
            set
            {
                if (m_isConfigurationMode != value)
                {
                    m_isConfigurationMode = value;
                }
                if (!HasCurrentlyDefaultForbiddenValue)
                {
                    SetValue(DefaultValue);
                }
            }
        }

        /// <summary>
        /// Starts with an empty list, so coercion passes any text through until SetValueList
        /// supplies entries.
        /// </summary>
        public TypedFieldItemTextList(System.Guid guidValue) : base(guidValue)
        {
            HasDefaultValueList = true;
            TextValueList = new List<string>();
        }

        /// <summary>
        /// The base reset assigns the default text first, and a mandatory field left empty stays
        /// empty. Otherwise a non-empty list replaces an empty default with its first entry, and
        /// does the same for a default that is not listed when custom values are off.
        /// </summary>
        public override void ResetToDefaultValue()
        {
            base.ResetToDefaultValue();
            if (IsMandatory && StringValue == string.Empty)
            {
                return;
            }
            if (TextValueList != null && TextValueList.Count > 0)
            {
                if (DefaultValue == null || string.IsNullOrEmpty(DefaultValue.ToString()))
                {
                    SetValue(TextValueList[0]);
                    return;
                }
                if (!AllowCustomValue && !TextValueList.Contains(DefaultValue.ToString()))
                {
                    SetValue(TextValueList[0]);
                }
            }
        }

        /// <summary>
        /// Keeps the caller's list object itself. Coercion sees later changes to that list, but
        /// those changes do not raise the change callback.
        /// </summary>
        public override void SetValueList(List<string> values)
        {
            TextValueList = values;
        }

        /// <summary>
        /// Null passes, and a mandatory field may hold "" as an empty prompt. With custom values
        /// off and a non-empty list, text that is not listed becomes the first entry; for example,
        /// "Green" becomes "Red" for the list ["Red", "Blue"].
        /// </summary>
        protected override object OnValueCoerceValue(object baseValue)
        {
            string currentValue = baseValue as string;
            if (currentValue == null)
            {
                return baseValue;
            }

            if (IsMandatory && currentValue == string.Empty)
            {
                return currentValue;
            }

            if (!AllowCustomValue && TextValueList != null && TextValueList.Count > 0)
            {
                if (TextValueList.Contains(currentValue))
                {
                    return baseValue;
                }
                return TextValueList[0];
            }
            return baseValue;
        }

        /// <summary>
        /// Outside configuration mode, becoming mandatory clears the field. In configuration mode,
        /// or when the field becomes optional, the default is restored through ResetToDefaultValue.
        /// </summary>
        protected override void OnIsMandatoryChanged()
        {
            if (IsMandatory && !IsConfigurationMode)
            {
                SetValue(string.Empty);
                // Value is coerced only if SetValue() provides a different value. If value is identical, 3rd party which uses explicit binding might
                // not be updated, even if a new control is generated. So, force with StringValue
                StringValue = string.Empty;
            }
            else
            {
                ResetToDefaultValue();
            }
        }
    }
}
