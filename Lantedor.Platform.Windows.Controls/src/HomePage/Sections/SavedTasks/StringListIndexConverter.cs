/*
 * One-way binding converter that returns the string at the integer index given as the converter
 * parameter. It yields an empty string when the value is not a List of strings, the parameter is
 * not an int, or the index is out of range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks
{
    [ValueConversion(typeof(List<String>), typeof(String))]
    internal sealed class StringListIndexConverter : IValueConverter
    {
        public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            if (value is List<String> data && parameter is int index)
            {
                // Both bounds are checked. For a three-item list, indexes 0 to 2 return an entry,
                // while 3 or -1 return empty.
                if (data.Count > index && index >= 0)
                {
                    return data[index];
                }
            }
            return String.Empty;
        }

        public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            throw new NotSupportedException();
        }

    }
}
