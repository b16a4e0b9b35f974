using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Convert the filter display type to a visibility.
    /// </summary>
    [ValueConversion(typeof(GenericListFilter.FilterDisplay), typeof(Visibility))]
    internal sealed class FilterDisplayToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts the filter display type to the actual filter visibility.
        /// </summary>
        /// <param name="value">Display type</param>
        /// <param name="targetType">Visibility</param>
        /// <param name="parameter">The ComboBox or the CheckBoxes</param>
        /// <param name="culture">ignored</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Visibility.Collapsed;

            // The check uses the exact runtime type, so a boxed value of any other type, including
            // a plain int, leaves the control collapsed; a null value throws here.
            if (value.GetType() == typeof(GenericListFilter.FilterDisplay) && parameter is string)
            {
                var displayType = (GenericListFilter.FilterDisplay)value;
                var controlType = (string)parameter;

                // Each control is shown only for its own display type, so at most one of the two
                // is ever visible for a given value.
                if (displayType == GenericListFilter.FilterDisplay.ComboBox && controlType == "ComboBox" || displayType == GenericListFilter.FilterDisplay.CheckBoxes && controlType == "CheckBoxes")
                    visibility = Visibility.Visible;
                else
                    visibility = Visibility.Collapsed;
            }

            return visibility;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">Visibility</param>
        /// <param name="targetType">FilterDisplay</param>
        /// <param name="parameter">ignored</param>
        /// <param name="culture">ignored</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is one way; a two-way binding on this converter would throw.
            throw new NotSupportedException();
        }
    }
}
