/*
 * Formats a double as text in the current culture for display, and turns edited text back into a
 * double. Convert gives an empty string for anything that is not a boxed double. ConvertBack tries
 * the current culture first and then invariant rules. It gives 0 when the input is null, empty,
 * not a string, or not parsable either way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// FieldDecimalToStringConverter converts a double value to its text in the current culture
    /// and parses the text back to a double
    /// </summary>
    public class FieldDecimalToStringConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string returnValue = string.Empty;
            if (value is double)
            {
                returnValue = System.Convert.ToString(value, CultureInfo.CurrentCulture.NumberFormat);
            }
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double d = 0;
            // Input that is not a string, or is empty, skips parsing, so d stays 0.
            if (value is string valueString && !string.IsNullOrEmpty(valueString))
            {
                if (!double.TryParse(valueString, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent |
                                      NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands |
                                      NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign,
                                      CultureInfo.CurrentCulture.NumberFormat, out d))
                {
                    // When the current culture rejects the text, it is retried with invariant
                    // separators (period for decimals, comma for grouping). If this also fails,
                    // TryParse leaves d at 0.
                    double.TryParse(valueString, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent |
                                      NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands |
                                      NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign,
                                      CultureInfo.InvariantCulture.NumberFormat, out d);
                }
            }
            return d;
        }

        #endregion
    }
}
