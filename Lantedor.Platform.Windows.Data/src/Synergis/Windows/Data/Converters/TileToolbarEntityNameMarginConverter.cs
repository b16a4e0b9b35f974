namespace Lantedor.Synergis.Windows.Data.Converters;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

/// <summary>
/// Converter used to apply a negative margin to the label representing the entity name.
/// </summary>
/// <remarks>This <see cref="IValueConverter"/> expects <see cref="double"/> value which will be used to apply a negative margin.</remarks>
[ValueConversion(typeof(double), typeof(Thickness))]
public sealed class TileToolbarEntityNameMarginConverter : IValueConverter
{
    /// <inheritdoc/>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // When the theme resource is explicitly false, a small fixed left inset replaces the
        // negative offset; a missing resource does not take this branch.
        if (Application.Current.TryFindResource("IsSlopeShapeSupported") as bool? == false)
            return new Thickness(2, 0, 0, 0);

        // The negative left margin pulls the label back over the sloped edge by the given width.
        if (value is double doubleValue)
            return new Thickness(-doubleValue, 0, 0, 0);

        // Non-double input gives a zero margin.
        return default(Thickness);
    }

    /// <inheritdoc/>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
