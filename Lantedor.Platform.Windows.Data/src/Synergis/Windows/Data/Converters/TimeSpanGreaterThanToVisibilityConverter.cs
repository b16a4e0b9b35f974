namespace Lantedor.Synergis.Windows.Data.Converters;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

/// <summary>
/// Converter that determines the visibility value of a field (see VisibilityWhenFalse) 
/// ... based on whether the bound value is greater than a threshold value.
/// </summary>
public class TimeSpanGreaterThanToVisibilityConverter : IValueConverter
{
    /// <summary>
    /// Gets or sets the threshold timespan used in the conversion
    /// </summary>
    public TimeSpan ThresholdTimeSpan { get; set; }

    /// <summary>
    /// Gets or sets whether the conversion is reversed 
    /// </summary>
    public bool Inverted { get; set; }

    /// <summary>
    /// Gets or sets the visibility value when the greater than comparison returns False
    /// </summary>
    public Visibility VisibilityWhenFalse { get; set; }

    /// <summary>
    /// Initializes a new instance of <see cref="TimeSpanGreaterThanToVisibilityConverter"/>
    /// </summary>
    public TimeSpanGreaterThanToVisibilityConverter()
    {
        // With these defaults the field is visible only for a positive span and collapsed
        // otherwise.
        ThresholdTimeSpan = TimeSpan.Zero;
        Inverted = false;
        VisibilityWhenFalse = Visibility.Collapsed;
    }

    /// <inheritdoc/>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is TimeSpan timeSpan)
        {
            // XOR with Inverted flips the comparison result: with Inverted set, a span at or below
            // the threshold becomes Visible.
            return timeSpan > ThresholdTimeSpan ^ Inverted
                ? Visibility.Visible
                : VisibilityWhenFalse;
        }

        // Non-TimeSpan input returns an empty string rather than a Visibility, leaving the binding
        // to handle the mismatched type.
        return string.Empty;
    }

    /// <inheritdoc/>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException($"{nameof(TimeSpanGreaterThanToVisibilityConverter)} does not support convert back operation");
    }
}
