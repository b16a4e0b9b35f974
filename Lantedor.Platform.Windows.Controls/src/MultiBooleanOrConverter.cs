/*
 * Combines multi-binding values with a logical OR: true once any value is a true bool. Nulls,
 * non-bool values and an empty array give false.
 */
using Lantedor.Windows.Data.Converters;
using System;
using System.Globalization;

namespace Lantedor.Platform.Windows.Controls;

internal sealed class MultiBooleanOrConverter : OneWayMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        foreach (object value in values)
        {
            if (value is bool && (bool)value)
            {
                return true;
            }
        }

        return false;
    }
}
