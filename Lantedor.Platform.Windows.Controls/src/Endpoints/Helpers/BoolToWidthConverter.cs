/*
 * Turns a bool into a width value: true gives the star string "*" so the target takes the
 * remaining space, and false or any non-bool input gives 0.
 */
namespace Lantedor.Platform.Windows.Controls.Endpoints.Helpers
{
    using System;

    public class BoolToWidthConverter : Lantedor.Windows.Data.Converters.OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool visible;
            if (value is bool inputValue)
            {
                visible = inputValue;

            }
            else
            {
                return 0;
            }

            return visible ? "*" : 0;
        }
    }
}
