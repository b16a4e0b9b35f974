/*
 * Turns a bound column width into a maximum width by subtracting an optional string parameter and
 * clamping at zero.
 */
using System;
using System.Globalization;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    public sealed class MaxColumnSizeConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double width = 0;

            // A value that is not a double gives 0. A width of 120 with parameter "30" gives 90;
            // with "150" it gives 0.
            if (value is double)
            {
                double colWidth = (double)value;

                width = colWidth;

                // if the parameter is included, subtract it.
                if (parameter is string)
                {
                    width -= System.Convert.ToDouble(parameter);
                }

                if (width < 0)
                {
                    width = 0;
                }
            }

            return width;
        }
    }
}
