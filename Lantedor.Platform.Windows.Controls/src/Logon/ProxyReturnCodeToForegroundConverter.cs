/*
 * A one-way WPF converter that turns a status message into a brush from application resources,
 * using ProxyReturnCodeHelper.GetStatus to choose the resource key.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// Proxy return code to color converter
    /// </summary>
    public class ProxyReturnCodeToForegroundConverter : IValueConverter
    {
        #region IValueConverter members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ForegroundBrush is kept for the None status, which includes null, empty or
            // non-string values, since value as string yields null for those.
            var s = "ForegroundBrush";
            switch (ProxyReturnCodeHelper.GetStatus(value as string))
            {
                case ProxyReturnCodeStatus.Normal:
                    s = "LabelLearnBrush";
                    break;
                case ProxyReturnCodeStatus.Error:
                    s = "LabelErrorBrush";
                    break;
                case ProxyReturnCodeStatus.Success:
                    s = "LabelSuccessBrush";
                    break;
            }
            // FindResource throws when the key is not defined in the application resources.
            return Application.Current.FindResource(s);
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
