/*
 * Turns three bound booleans into one yes or no for creating a path. A failed validation always
 * gives false, and when empty paths are allowed an empty path also gives false. Converting back is
 * not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser.IO
{
    public sealed class CanCreatePathConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            
            // Any other input, such as two values or an unset binding value, returns null instead
            // of a bool.
            if (values.Length != 3 || !(values[0] is bool) || !(values[1] is bool) || !(values[2] is bool))
            {
                return null;
            }

            var isValid = (bool)values[0];
            if (!isValid)
            {
                return false;
            }

            // Example: valid=true and emptyAllowed=false gives true whatever the third value is,
            // while true, true, true gives false.
            var isPathEmptyAllowed = (bool)values[1];
            if (!isPathEmptyAllowed)
            {
                return true;
            }

            var isPathEmpty = (bool)values[2];
            if (!isPathEmpty)
            {
                return true;
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
