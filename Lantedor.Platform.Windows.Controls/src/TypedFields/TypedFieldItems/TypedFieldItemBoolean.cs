using System;
using System.ComponentModel;
using System.Windows;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// TypedFieldItemBoolean is business object that model one Boolean field
    /// It is offering edit capacities and Typed field display supports
    /// </summary>
    internal class TypedFieldItemBoolean : TypedFieldItemValueBase
    {
        #region Public constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guidValue">guid of the property</param>
        public TypedFieldItemBoolean(System.Guid guidValue)
            : base(guidValue, CustomFieldType.Boolean)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Backed by BooleanValueProperty, whose change callback is OnPropertyValueChanged.
        /// </summary>
        public bool BooleanValue
        {
            get
            {
                return (bool)GetValue(BooleanValueProperty);
            }

            set
            {
                SetValue(BooleanValueProperty, value);
            }
        }

        public override object Value
        {
            get
            {
                return BooleanValue;
            }
        }

        #endregion

        /// <summary>
        /// Convert the default value and set the value
        /// </summary>
        public override void ResetToDefaultValue()
        {
            // A short of zero means false, so a null or unparsable default leaves the field
            // unchecked.
            short convertValue = 0;

            // The default may arrive as a short, a "true"/"false" string or a numeric string; all
            // are folded into a short first.
            if (DefaultValue is short)
            {
                convertValue = (short)DefaultValue;
            }
            else if (DefaultValue != null)
            {
                bool booleanValue;
                if (bool.TryParse(DefaultValue.ToString(), out booleanValue))
                {
                    // true becomes 1 and false 0, so the final Convert.ToBoolean gives back the
                    // parsed value.
                    convertValue = Convert.ToInt16(booleanValue);
                }
                else 
                {
                    // On failure TryParse writes 0 into convertValue, so an unreadable default
                    // also ends as false; any nonzero number gives true.
                    short.TryParse(DefaultValue.ToString(), out convertValue);
                }                
            }
            SetValue(Convert.ToBoolean(convertValue));
        }

        /// <summary>
        /// set the value for Boolean business object from core structure value
        /// </summary>
        /// <param name="keyPair">reference on structure containing the field value</param>
        public override void SetValue(XmlCustomField.ColumnKeyPair keyPair)
        {
            this.BooleanValue = keyPair.BooleanValue;
        }

        /// <summary>
        /// set the boolean value from value
        /// </summary>
        /// <param name="value">the boolean value</param>
        public override void SetValue(object value)
        {
            // Only a boxed bool is accepted; a string or number throws instead of being converted.
            if (value is bool)
            {
                this.BooleanValue = (bool)value;
            }
            else
            {
                throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Puts the value of this field structure
        /// </summary>
        /// <param name="keyPair">structure to be asssigned</param>
        protected override void GetValue(ref XmlCustomField.ColumnKeyPair keyPair)
        {
            keyPair.BooleanValue = this.BooleanValue;
        }

        #region Public Static Fields

        /// <summary>
        /// Identifies the Boolean dependency property.
        /// </summary>
        /// <returns>Returns:The property registered as
        /// Boolean.</returns>
        public static readonly DependencyProperty BooleanValueProperty = DependencyProperty.Register(
            "BooleanValue", typeof(bool), typeof(TypedFieldItemBoolean),
            new PropertyMetadata((OnPropertyValueChanged)));

        #endregion
    }
}
