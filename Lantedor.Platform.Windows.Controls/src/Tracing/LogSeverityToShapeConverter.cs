/*
 * Converts a LogSeverity into a 16-pixel icon image. The shape comes from the severity's
 * enumeration attribute through ShapeProvider, and the fill colour is picked per severity.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Platform.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.Tracing
{
    /// <summary>
    /// Transform severity levels to their appropriate icons.
    /// </summary>
    [ValueConversion(typeof(LogSeverity), typeof(string))]
    public class LogSeverityToShapeConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a LogSeverity, including null, skips straight to the
            // NotSupportedException at the end.
            if (value is LogSeverity)
            {
                var severity = (LogSeverity)value;

                var geometry = ShapeProvider.GetGeometry(severity.GetEnumerationAttribute().Shape);
                // Error and Critical share red. A severity not listed leaves through default and
                // also ends in NotSupportedException, even though its geometry was already
                // fetched.
                switch (value as LogSeverity?)
                {
                    case LogSeverity.Information:
                        return geometry.GetImageSource(16, Brushes.Green);
                    case LogSeverity.Trace:
                        return geometry.GetImageSource(16, Brushes.DodgerBlue);
                    case LogSeverity.Warning:
                        return geometry.GetImageSource(16, Brushes.Yellow);
                    case LogSeverity.Error:
                    case LogSeverity.Critical:
                        return geometry.GetImageSource(16, Brushes.Red);
                    case LogSeverity.Debug:
                        return geometry.GetImageSource(16, Brushes.White);
                    default:
                        break;
                }
            }
            throw new NotSupportedException();
        }
    }
}
