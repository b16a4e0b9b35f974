/*
 * Converts a LogSeverity into display text by reading the resource id from the value's enumeration
 * attribute and looking that id up with TLanguage.GetString.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Windows.Data.Converters;
using Extension = Lantedor.Synergis.Common.Enumerations.Extension;

namespace Lantedor.Platform.Windows.Controls.Tracing
{
    /// <summary>
    /// Change the log severity to a string useful in displaying logs.
    /// </summary>
    [ValueConversion(typeof(LogSeverity), typeof(string))]
    public sealed class LogSeverityToStringConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not a LogSeverity, including null, fall through to
            // NotSupportedException instead of producing text.
            if (value is LogSeverity)
            {
                var severity = (LogSeverity)value;

                return TLanguage.GetString(severity.GetEnumerationAttribute().ResourceId);
            }
            throw new NotSupportedException();
        }
    }
}
