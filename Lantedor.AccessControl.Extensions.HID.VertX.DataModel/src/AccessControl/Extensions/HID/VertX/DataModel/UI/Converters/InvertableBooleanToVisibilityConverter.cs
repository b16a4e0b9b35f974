/*
 * Turns a bool into Visibility for one-way bindings, with the converter parameter choosing the
 * direction. False maps to Collapsed, so the element takes no layout space.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class InvertableBooleanToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            var boolValue = (bool)value;
            // The parameter must be the exact string "Normal" or "Inverted"; Enum.Parse throws on
            // anything else. With "Inverted", true gives Collapsed.
            var direction = (Parameters)Enum.Parse(typeof(Parameters), (string)parameter);
            if (direction == Parameters.Inverted)
            {
                return !boolValue ? Visibility.Visible : Visibility.Collapsed;
            }

            return boolValue ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Returns null, so the converter suits one-way bindings only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public enum Parameters
        {
            Normal,
            Inverted
        }

        #endregion
    }
}
