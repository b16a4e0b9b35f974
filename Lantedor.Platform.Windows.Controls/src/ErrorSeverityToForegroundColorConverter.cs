/*
 * Maps a Severity value to a contrast brush from the running WPF application's resources, keyed
 * ErrorContrastBrush, WarningContrastBrush and InformationContrastBrush, following the same lookup
 * pattern as ErrorSeverityToColorConverter but with its own keys and a white fallback.
 */
namespace Lantedor.Platform.Windows.Controls;

using System;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Windows.Data.Converters;

/// <summary>
/// Provides a converter that converts <see cref="Severity"/>s to <see cref="Brush"/>es.
/// </summary>
[ValueConversion(typeof(Severity), typeof(Brush))]
public sealed class ErrorSeverityToForegroundColorConverter : OneWayValueConverter
{
    /// <inheritdoc/>
    public override Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
        Brush? brush = default;

        if (value is Severity severity)
        {
            switch (severity)
            {
                case Severity.Critical:
                    // A missing key or a non-Brush resource leaves brush null here, just as an
                    // unmatched input does.
                    brush = System.Windows.Application.Current.TryFindResource("ErrorContrastBrush") as Brush;
                    break;
                case Severity.Warning:
                    brush = System.Windows.Application.Current.TryFindResource("WarningContrastBrush") as Brush;
                    break;

                case Severity.Information:
                    brush = System.Windows.Application.Current.TryFindResource("InformationContrastBrush") as Brush;
                    break;
            }
        }

        // White is returned for every case that found no brush, so the converter never returns
        // null.
        return brush ?? Brushes.White;
    }
}
