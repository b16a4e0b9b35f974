/*
 * Converts between DateTime values and text for WPF bindings, using the current culture in both
 * directions; anything that is not a DateTime shows as an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    internal class DateTimeToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string returnValue = string.Empty;

            if (value is DateTime)
            {
                DateTime dateTimeValue = DateTime.MinValue;

                // The value is formatted and parsed again before display; DateTime.ToString with a
                // format provider uses the general "G" pattern of the current culture.
                if (DateTime.TryParse(value.ToString(), out dateTimeValue))
                {
                    returnValue = dateTimeValue.ToString(CultureInfo.CurrentCulture.DateTimeFormat);
                }
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = value as string;
            DateTime returnValue = DateTime.MinValue;

            if (!string.IsNullOrEmpty(stringValue))
            {
                // Text that is empty, not a string or fails to parse leaves the result at
                // DateTime.MinValue.
                DateTime.TryParse(stringValue, out returnValue);
            }

            return returnValue;
        }

        #endregion
    }
}
