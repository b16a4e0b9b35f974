/*
 * Maps a boolean-like binding value to a width: 500 when it converts to true, 560 otherwise, so a
 * null value gives 560. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.EmailNotification;

public class SubjectWidthConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return System.Convert.ToBoolean(value) ? 500 : 560;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
