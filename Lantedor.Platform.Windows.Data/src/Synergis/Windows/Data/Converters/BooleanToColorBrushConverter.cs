using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// A class used to convert a boolean to a brush.  True can be one color, false another.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Brush))]
    public class BooleanToColorBrushConverter : OneWayValueConverter
    {
        #region Member properties

        /// <summary>
        /// Holds the color to use if the value is false
        /// </summary>
        public Color FalseColor { get; set; }

        /// <summary>
        /// Holds the color to use if the value is true
        /// </summary>
        public Color TrueColor { get; set; }

        #endregion

        #region IValueConverter Members

        /// <summary>
        /// Returns a brush based on the value of the property.
        /// </summary>
        /// <param name="value">The value being converted</param>
        /// <param name="typeTarget">The type that will receive the final result of the conversion.</param>
        /// <param name="objParam">A parameter passed in from XAML.</param>
        /// <param name="objCulture">The CultureInfo that will be used in the conversion (ie. what language).  This is ignored in this converter.</param>
        /// <returns>A brush</returns>
        public override object Convert(object value, Type typeTarget, object objParam, CultureInfo objCulture)
        {
            // Black is returned for anything that is not a bool, including null.
            Brush rBrushToReturn = Brushes.Black;

            if (value is bool bool2Display)
            {
                // Both colours default to transparent black when XAML does not set them, so an
                // unconfigured converter draws nothing visible.
                Color myColor = bool2Display ? TrueColor : FalseColor;
                rBrushToReturn = new SolidColorBrush(myColor);
            }
            return rBrushToReturn;
        }
        #endregion
    }
}
