/*
 * One-way binding converter that returns the list entry at the integer index in the parameter, but
 * only if that entry parses as an Int32. It returns an empty string for non-numeric entries, bad
 * indexes, or wrong value or parameter types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks
{
    [ValueConversion(typeof(List<String>), typeof(String))]
    internal sealed class StringListToLogicalIdConverter : IValueConverter
    {
        public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            if (value is List<String> data && parameter is int index)
            {
                // The returned value is the original string, not the parsed number. For example,
                // "42" gives "42" and "abc" gives empty.
                if (data.Count > index && index >= 0 && Int32.TryParse(data[index], out var logicalId))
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
