using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// The font size of a tile's information text from the tile's height: a fixed share of the
    /// height, kept between a readable minimum and a maximum so large tiles do not get huge text.
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public sealed class TileHeightToFontSizeConverter : IValueConverter
    {
        public const double MinimumFontSize = 9.0;
        public const double MaximumFontSize = 16.0;
        public const double HeightRatio = 0.05;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double height) || double.IsNaN(height) || height <= 0)
            {
                return MinimumFontSize;
            }
            return Math.Max(MinimumFontSize, Math.Min(MaximumFontSize, height * HeightRatio));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
