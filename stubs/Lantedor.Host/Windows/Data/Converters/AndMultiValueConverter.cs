// Stand-in for the host toolkit's multi-value converter that is true when every value is true.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Lantedor.Windows.Data.Converters
{
    public sealed class AndMultiValueConverter : IMultiValueConverter
    {
        /// <summary>True when every value is the boolean true (a value that is not a boolean counts as false).</summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values != null && values.All(value => value is bool b && b);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
