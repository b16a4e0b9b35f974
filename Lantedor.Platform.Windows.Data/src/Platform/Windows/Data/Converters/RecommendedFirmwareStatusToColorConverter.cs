using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converts a Lantedor.Synergis.Common.Enumerations.RecommendedFirmwareStatus to Color.
    /// </summary>
    public class RecommendedFirmwareStatusToColorConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the opacity of the color that gets returned.
        /// </summary>
        public double Opacity { get; set; }

        /// <summary>
        /// Initializes the converter.
        /// </summary>
        public RecommendedFirmwareStatusToColorConverter()
        {
            Opacity = 1;
        }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A fresh brush is built on every call because its Opacity is set below; unknown, null
            // or unparsable statuses stay white.
            var brush = new SolidColorBrush(Colors.White);
            // Parsing the string form accepts the enum itself, its name, or its numeric value as
            // text, e.g. "Supported" or "1".
            if (value != null && Enum.TryParse(value.ToString(), out RecommendedFirmwareStatus recommendedFirmwareStatus))
            {
                switch (recommendedFirmwareStatus)
                {
                    case RecommendedFirmwareStatus.Recommended:
                        brush = new SolidColorBrush(Colors.PaleGreen);
                        break;
                    case RecommendedFirmwareStatus.Supported:
                        brush = new SolidColorBrush(Colors.DodgerBlue);
                        break;
                    case RecommendedFirmwareStatus.DeprecatedWarningIcon:
                        brush = new SolidColorBrush(Colors.Orange);
                        break;
                    case RecommendedFirmwareStatus.Deprecated:
                        brush = new SolidColorBrush(Colors.Red);
                        break;
                    default:
                        break;
                }
            }

            // Opacity applies to every result, including the white fallback; the default of 1
            // keeps brushes fully opaque.
            brush.Opacity = Opacity;
            return brush;
        }

        /// <summary>
        /// Converts back from value to un-implemented value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
