/*
 * Produces display and print text for a custom field. A CustomFieldValueWrapper yields its Value,
 * or an empty string when that Value is null. A non-empty plain string passes through unchanged.
 * Anything else, including an empty string, gives null, and both entry points share this rule.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Windows.Data.Converters
{

    /// <summary>
    /// The default custom field converter. Mainly used for string.
    /// </summary>
    [ValueConversion(typeof(CustomFieldValueWrapper), typeof(string))]
    public sealed class CustomFieldDefaultConverter : FieldConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value);
        }

        public override object ConvertForPrinting(object value, DataRow row, FieldConversionSettings settings)
        {
            return Convert(value);
        }

        private static object Convert(object value)
        {
            if (value is CustomFieldValueWrapper wrapper)
            {
                return wrapper.Value ?? string.Empty;
            }

            return (value is string && !string.IsNullOrEmpty(value.ToString())) ? value.ToString() : null;
        }
    }
}
