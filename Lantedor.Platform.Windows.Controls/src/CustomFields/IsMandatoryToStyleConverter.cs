using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.CustomFields
{
    /// <summary>
    /// Convert a mandatory flag into a label style
    /// </summary>
    public class IsMandatoryToStyleConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Convert a mandatory flag into a label style
        /// </summary>
        /// <param name="value">bool value from the source</param>
        /// <param name="targetType">parameter not used</param>
        /// <param name="parameter">parameter not used</param>
        /// <param name="culture">parameter not used</param>
        /// <returns>Style</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than a bool, including null, yields no style, so the binding falls
            // back to the default label look.
            if (value is bool)
            {
                var name = (bool)value ? "LabelIntroMandatory" : "LabelIntro";
                // Looks up the style by key in the application resources each time; if the key is
                // missing the lookup returns null rather than throwing.
                return Application.Current.Resources[name];
            }

            return null;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="value">parameter not used</param>
        /// <param name="targetType">parameter not used</param>
        /// <param name="parameter">parameter not used</param>
        /// <param name="culture">parameter not used</param>
        /// <returns>Nothing, always throws</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a style cannot be turned back into a flag.
            throw new NotSupportedException();
        }

        #endregion
    }
}
