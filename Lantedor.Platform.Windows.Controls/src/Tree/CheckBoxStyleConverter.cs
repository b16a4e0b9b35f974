using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Tree
{
    /// <summary>
    /// CheckBoxStyleConverter converts a boolean value into CheckBox.Style objects based on values template.
    /// </summary>
    public class CheckBoxStyleConverter : IValueConverter
    {
        #region Properties

        /// <summary>
        /// Gets or sets Normal CheckBox.Style to be applied when value is true or false.
        /// </summary>
        public Style NormalStyle { get; set; }

        /// <summary>
        /// Gets or sets indeterminate CheckBox.Style to be applied when value is null.
        /// </summary>
        public Style IndeterminateStyle { get; set; }

        #endregion

        #region IValueConverter implementation

        /// <summary>
        /// Converts a boolean value into CheckBox.Style objects based on given values.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Returns the resulting value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A bool? with a value is boxed as a plain bool, so both true and false match here and
            // get NormalStyle.
            if (value is Nullable<bool>)
            {
                return NormalStyle;
            }
            // A null value is the indeterminate check state.
            if (value == null)
            {
                return IndeterminateStyle;
            }
            // Any other type leaves the target property unchanged.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            // The converter only works one way.
            throw new NotImplementedException();
        }
        #endregion
    }
}
