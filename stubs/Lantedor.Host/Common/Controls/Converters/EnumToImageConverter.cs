// Stand-in for the host platform's converter of an enum member to its image (the image its EnumerationAttribute names). The product's images are not in this tree: ImageProvider gives none.
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Common.Controls.Converters
{
    public class EnumToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var attribute = (value as Enum)?.GetEnumerationAttribute();
            return attribute == null ? null : ImageProvider.GetImageSource(attribute.SmallImage);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
