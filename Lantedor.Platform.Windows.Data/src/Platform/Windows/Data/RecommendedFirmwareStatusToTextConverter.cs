/*
 * Turns an integer firmware-status code into display text for WPF bindings by casting it to
 * RecommendedFirmwareStatus and passing it to EnumToTextConverter, which receives
 * CultureInfo.CurrentCulture rather than the binding's culture argument.
 */
using Lantedor.Sentinel.Resources;
using Lantedor.Platform.Common.Core.Converters;
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Lantedor.Platform.Windows.Data
{
    public class RecommendedFirmwareStatusToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object output;

            // A non-int value, including null, yields an empty string.
            if (value is int convertVal)
            {
                var converter = new EnumToTextConverter();
                try
                {
                    var convertedSource = (RecommendedFirmwareStatus)convertVal;
                    string convertedTarget = converter.Convert(convertedSource, typeof(string), null, CultureInfo.CurrentCulture) as string;
                    output = convertedTarget;
                }
                catch (Exception)
                {
                    // An exception inside the enum converter also yields an empty string instead
                    // of reaching the binding.
                    output = string.Empty;
                }
            }
            else
                return string.Empty;

            return output;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only.
            throw new NotSupportedException();
        }
    }
}
