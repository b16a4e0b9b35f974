/*
 * Picks a hyperlink brush from an error severity: Blue for Debug, and DodgerBlue for every other
 * severity and for values that are not a severity.
 */
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Windows.Data.Converters;
using System;
using System.Globalization;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls;

public sealed class ErrorSeverityToHyperlinkColorConverter : OneWayValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        Brush brush = Brushes.DodgerBlue;
        if (value is Severity severity)
        {
            switch (severity)
            {
                case Severity.Debug:
                    brush = Brushes.Blue;
                    break;
            }
        }

        // Clone hands the binding a modifiable copy instead of the shared frozen system brush.
        return brush.Clone();
    }
}
