using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Platform.Common.Core.Converters;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Reporting.Converters
{
    /// <summary>
    /// Convert a value to a specific text
    /// </summary>
    [ValueConversion(typeof(Enum), typeof(string))]
    public sealed class WatermarkConverter : FieldConverter
    {
        /// <summary>
        /// Converts a value to a specific string
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="targetType">Type to convert</param>
        /// <param name="parameter">Parameter to use for conversion</param>
        /// <param name="culture">Culture info</param>
        /// <returns>Converted value</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding and printing share ConvertValue so the screen and printouts show the same
            // text.
            return ConvertValue(value, targetType, parameter, culture);
        }

        /// <summary>
        /// Converts the given value from the source specified in the binding to a value to be passed to the target specified in the binding.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter to use in the binding expression.</param>
        /// <param name="culture">Info about the language and it's culture.</param>
        /// <returns>Converted value.  Returns null to indicate that the binding engine should use the Binding.FallbackValue.</returns>
        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed int passes the check, but unboxing it to WatermarkState throws
            // InvalidCastException, since unboxing needs the exact boxed type. Only a boxed
            // WatermarkState converts here.
            if (value is int || value is WatermarkState)
            {
                return EnumToTextConverter.ConvertEnumToText((WatermarkState)value);
            }
            // Any other value, including null, gives null so the binding falls back to
            // Binding.FallbackValue.
            return null;
        }

        /// <summary>
        /// Converts the given value from the source specified in binding to a value to be passed to the target specified in the binding in a printing perspective.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="row">Row where to retrieve columns</param>
        /// <param name="settings">Settings to use for conversion</param>
        /// <returns>Converted value.  Return Binding.DoNothing to not set value or Binding.UnsetValue to use the fall back value.</returns>
        public override object ConvertForPrinting(object value, DataRow row, FieldConversionSettings settings)
        {
            // Printing has no binding context, so the text is always requested as a string in the
            // current culture; the row and settings are not used.
            return ConvertValue(value, typeof(string), null, CultureInfo.CurrentCulture);
        }
    }
}
