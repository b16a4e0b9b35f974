/*
 * Maps a Severity value to a brush looked up by key in the running WPF application's resources:
 * Critical to ErrorBrush, Warning to WarningBrush and Information to AccentBrush.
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
public sealed class ErrorSeverityToColorConverter : OneWayValueConverter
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
                    // TryFindResource gives null for a missing key, and the as cast gives null for
                    // a resource that is not a Brush, so both cases reach the fallback below.
                    brush = System.Windows.Application.Current.TryFindResource("ErrorBrush") as Brush;
                    break;
                case Severity.Warning:
                    brush = System.Windows.Application.Current.TryFindResource("WarningBrush") as Brush;
                    break;
                case Severity.Information:
                    brush = System.Windows.Application.Current.TryFindResource("AccentBrush") as Brush;
                    break;
            }
        }

        // Black covers a null or non-Severity input, any other Severity member and any lookup that
        // found no Brush.
        return brush ?? Brushes.Black;
    }
}
