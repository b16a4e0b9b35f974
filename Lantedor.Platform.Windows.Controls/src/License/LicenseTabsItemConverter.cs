/*
 * WPF converter for license tabs. A UserControlContainer value becomes the DataTemplate found
 * under the TabItemTemplate resource key of its UserControl. Any other value, or a missing
 * template, passes through unchanged, and ConvertBack returns its input.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.License
{
	public class LicenseTabsItemConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is LicenseViewPresenter.UserControlContainer userControlContainer))
            {
                return value;
            }

            // TryFindResource returns null when the key is not found, so the pattern fails and the
            // container itself is returned.
            if (userControlContainer.UserControl.TryFindResource("TabItemTemplate") is DataTemplate template)
            {
                return template;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
