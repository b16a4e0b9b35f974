/*
 * Reports whether a Guid is empty, or whether it is non-empty when Inverted is set; values that
 * are not a Guid give UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls;

public class IsEmptyGuidToBooleanConverter : IValueConverter
{
    public bool Inverted { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is Guid)
        {
            // Example: Guid.Empty with Inverted false gives !(true == false), which is true; with
            // Inverted true it gives false.
            return !((Guid)value == Guid.Empty == Inverted);
        }

        return DependencyProperty.UnsetValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
