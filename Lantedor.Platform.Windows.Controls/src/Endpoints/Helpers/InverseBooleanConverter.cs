/*
 * Negates a boolean binding value for a boolean target, in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Endpoints.Helpers;

[ValueConversion(typeof(bool), typeof(bool))]
public class InverseBooleanConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Any target type other than bool throws rather than returning a value.
        if (targetType != typeof(bool))
        {
            throw new InvalidOperationException("The target must be a boolean");
        }

        // A null value yields false, not true; a non-null value that is not a bool throws on the
        // cast.
        return value != null && !(bool)value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
