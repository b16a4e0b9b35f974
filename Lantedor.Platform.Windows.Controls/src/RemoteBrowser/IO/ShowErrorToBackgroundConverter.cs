/*
 * Picks a background brush from a set of bound values. It is dark red when any value is anything
 * other than a false bool, and a translucent black otherwise. A null array also gets the default
 * brush.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser.IO
{
    public sealed class ShowErrorToBackgroundConverter : IMultiValueConverter
    {
        private static readonly SolidColorBrush s_darkRedBrush = new SolidColorBrush(Color.FromArgb(255, 139, 0, 0));
        /// <summary>
        /// Black at alpha 48 out of 255 is about 19% opacity. Both brushes are static and shared by
        /// every conversion.
        /// </summary>
        private static readonly SolidColorBrush s_defaultBrush = new SolidColorBrush(Color.FromArgb(48, 0, 0, 0));

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return s_defaultBrush;
            }

            // All is true on an empty array, so no values gives the default brush. A null or
            // non-bool element counts as an error, and {false, true} gives dark red.
            return !values.All(v => v is bool && (bool)v == false) ? s_darkRedBrush : s_defaultBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
