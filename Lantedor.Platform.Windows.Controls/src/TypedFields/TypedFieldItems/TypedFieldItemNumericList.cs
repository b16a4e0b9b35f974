/*
 * Restricts a numeric custom field to a list of allowed integers supplied as strings. SetValueList
 * converts the strings into NumericValueList. The coerce override replaces any value outside a
 * non-empty list with the list's first entry, and ResetToDefaultValue falls back to that entry
 * when the default cannot be used. With a null or empty list, every int is accepted.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    internal class TypedFieldItemNumericList : TypedFieldItemNumeric
    {
        internal static readonly DependencyProperty NumericValueListProperty = DependencyProperty.Register("NumericValueList", typeof(List<int>), typeof(TypedFieldItemNumericList), new UIPropertyMetadata(new PropertyChangedCallback(TypedFieldItem.OnPropertyValueChanged)));

        internal List<int> NumericValueList
        {
            get { return (List<int>)GetValue(NumericValueListProperty); }
            set { SetValue(NumericValueListProperty, value); }
        }

        public TypedFieldItemNumericList(Guid guidValue) : base(guidValue)
        {
            HasDefaultValueList = true;
        }

        /// <summary>
        /// Convert.ToInt32 throws FormatException or OverflowException for non-numeric or
        /// out-of-range text and turns null into 0. Nothing is removed or de-duplicated, and the
        /// input order is kept.
        /// </summary>
        private static List<int> ConvertValues(IEnumerable<string> values)
        {
            List<int> convertedValues = new List<int>();
            foreach (string value in values)
            {
                convertedValues.Add(Convert.ToInt32(value));
            }
            return convertedValues;
        }

        /// <summary>
        /// For example, with the list [5, 10], assigning 7 stores 5 and assigning 10 stores 10.
        /// </summary>
        protected override object OnValueCoerceValue(object baseValue)
        {
            if (NumericValueList != null && NumericValueList.Count > 0 && baseValue is int && !NumericValueList.Contains((int)baseValue))
            {
                return NumericValueList[0];
            }
            else
            {
                return baseValue;
            }
        }

        /// <summary>
        /// The base reset assigns the default first, already coerced. The value is then set to the
        /// first entry when the default is neither an int nor parsable, or is not in the list. A
        /// null default leaves the base result: 0, coerced to the first entry if 0 is not listed.
        /// </summary>
        public override void ResetToDefaultValue()
        {
            base.ResetToDefaultValue();
            if (DefaultValue != null)
            {
                bool validDefaultValue = false;
                int defaultValue;
                if (DefaultValue is int)
                {
                    defaultValue = (int)DefaultValue;
                    validDefaultValue = true;
                }
                else if (int.TryParse(DefaultValue.ToString(), out defaultValue))
                {
                    validDefaultValue = true;
                }

                if (NumericValueList != null && NumericValueList.Count > 0)
                {
                    if (validDefaultValue)
                    {
                        if (!NumericValueList.Contains(defaultValue))
                        {
                            SetValue(NumericValueList[0]);
                        }
                    }
                    else
                    {
                        SetValue(NumericValueList[0]);
                    }
                }
            }
        }

        public override void SetValueList(List<string> values)
        {
            NumericValueList = ConvertValues(values);
        }
    }
}
