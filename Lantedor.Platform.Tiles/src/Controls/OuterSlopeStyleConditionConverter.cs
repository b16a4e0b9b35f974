/*
 * Multi-value converter that yields true only when three bound booleans are all true and the
 * fourth value is a monitor page; converting back is unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Sentinel.Common.Interfaces.Pages;

namespace Lantedor.Synergis.Tiles.Controls {
    public class OuterSlopeStyleConditionConverter : IMultiValueConverter {
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            bool result = false;
            // Any other count or type of input, such as an unset binding value, yields false
            // rather than throwing.
            if (values.Length == 4 && values[0] is bool && values[1] is bool && values[2] is bool && values[3] is IPage) {
                bool first = (bool)values[0];
                bool second = (bool)values[1];
                bool third = (bool)values[2];
                IPage page = (IPage)values[3];
                result = first & second & third && page is IMonitorPage;
            }
            return result;
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
