/*
 * Limits a decimal field to a fixed set of allowed numbers. SetValueList parses the raw strings
 * with invariant rules into DecimalValueList. The overridden coercion hook of DoubleValue replaces
 * any number outside that list with the first entry. ResetToDefaultValue lets the base apply the
 * default, then sets the first entry explicitly when the default cannot be converted or is not in
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
using Lantedor.Sentinel.Resources;
namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// TypedFieldItemDecimalList is a business object that models one double field
    /// It is offering edit controls and capacities and support Typed field display
    /// </summary>
    internal class TypedFieldItemDecimalList : TypedFieldItemDecimal
    {
        #region Public constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guidValue">guid of the property</param>
        public TypedFieldItemDecimalList(System.Guid guidValue)
            : base(guidValue)
        {
            HasDefaultValueList = true;
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the Decimal dependency property.
        /// </summary>
        /// <returns>Returns:The property registered as</returns>
        internal static readonly DependencyProperty DecimalValueListProperty = DependencyProperty.Register(
            "DecimalValueList", typeof(List<double>), typeof(TypedFieldItemDecimalList),
            new UIPropertyMetadata(OnPropertyValueChanged));

        #endregion

        #region Public properties

        internal List<double> DecimalValueList
        {
            get
            {
                return (List<double>)GetValue(DecimalValueListProperty);
            }

            set
            {
                SetValue(DecimalValueListProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Convert a string list to a double list
        /// </summary>
        /// <param name="values">value to convert</param>
        /// <returns>The converted value</returns>
        private static List<double> ConvertValues(IEnumerable<string> values)
        {
            var ret = new List<double>();

            foreach (string s in values)
            {
                // Invariant parsing reads "2.5" as 2.5 whatever the user's culture. Text that is
                // not a number throws FormatException.
                ret.Add(Convert.ToDouble(s, CultureInfo.InvariantCulture));
            }
            return ret;
        }

        protected override object OnValueCoerceValue(object baseValue)
        {
            // The value passes unchanged when there is no list, the list is empty, the value is
            // not a double, or the value is listed. For example, with the list {1.5, 3}, a
            // proposed 2 becomes 1.5.
            if (DecimalValueList == null || DecimalValueList.Count <= 0 || !(baseValue is double doubleValue) || DecimalValueList.Contains(doubleValue))
            {
                return baseValue;
            }
            return DecimalValueList[0];
        }

        public override void ResetToDefaultValue()
        {
            // The base applies the default through SetValue, so DoubleValue has already been
            // coerced into the list here.
            base.ResetToDefaultValue();

            // A null default leaves the base result, which is 0, coerced to the first entry when 0
            // is not listed.
            if (DefaultValue != null)
            {
                bool convertedToValidDouble = false;
                double dValue;
                if (DefaultValue is double dDefaultValue)
                {
                    dValue = dDefaultValue;
                    convertedToValidDouble = true;
                }
                else if (double.TryParse(DefaultValue.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out dValue))
                {
                    dValue = Convert.ToDouble(DefaultValue, CultureInfo.InvariantCulture);
                    convertedToValidDouble = true;
                }

                // With no list, the default stays as the base applied it.
                if (DecimalValueList != null && DecimalValueList.Count > 0)
                {
                    if (convertedToValidDouble)
                    {
                        // An explicit SetValue also refreshes DoubleValueText, which coercion of
                        // DoubleValue alone does not change.
                        if (!DecimalValueList.Contains(dValue))
                        {
                            SetValue(DecimalValueList[0]);
                        }
                    }
                    else
                    {
                        // A default that is not a double and cannot be parsed with invariant
                        // rules, such as "abc", falls back to the first entry.
                        SetValue(DecimalValueList[0]);
                    }
                }
            }
        }

        public override void SetValueList(List<string> values)
        {
            DecimalValueList = ConvertValues(values);
        }
    }
}
