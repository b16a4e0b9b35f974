namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converter that updates the visibility value of a field
    /// ... based on whether all the bound values are equal.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public sealed class MultiEqualityToVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets or sets whether the conversion is reversed 
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// Converts the specified values.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The value</returns>        
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null values array returns Visible, or Collapsed when Inverted.
            var visibility = !Inverted ? Visibility.Visible : Visibility.Collapsed;
            if (values != null)
            {
                // Every value must be non-null and equal to the first, so any null makes the
                // result false; an empty array counts as all equal.
                var solution = values.AsEnumerable().ToList().TrueForAll(x => x != null && x.Equals(values[0]));
                // Equivalent to solution XOR Inverted.
                if (solution && !Inverted || !solution && Inverted)
                {
                    visibility = Visibility.Visible;
                }
                else
                {
                    visibility = Visibility.Collapsed;
                }
            }

            return visibility;
        }

        /// <summary>
        /// Converts the Back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">The target Types.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converts the Back.</returns>
        /// <exception cref="Exception">Not implemented</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
