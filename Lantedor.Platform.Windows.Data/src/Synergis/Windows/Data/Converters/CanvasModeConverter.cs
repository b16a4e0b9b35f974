using System;
using System.Windows;
using System.Windows.Data;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Implements a one way value converter returning true when the canvas mode is design mode else false.
    /// </summary>
    [ValueConversion( typeof( CanvasMode ), typeof( Boolean ) )]
    public sealed class CanvasModeConverter : IValueConverter
    {
        /// <summary>
        /// Converts the canvas mode in to a boolean value.
        /// </summary>
        /// <param name="value">The  canvas mode value.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Specifies if the returned value should be negated.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>True if the canvas mode is design mode, false if not or unset value on error.</returns>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if( value is CanvasMode mode )
            {
                // With the parameter "not", true means Functional rather than just "not Design".
                if( parameter != null && parameter.ToString() == "not" )
                {
                    // User wants the value to be reversed.
                    return mode == CanvasMode.Functional;
                }
                return mode == CanvasMode.Design;
            }
            // Non-CanvasMode input returns UnsetValue, so the binding's fallback applies.
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Converts the boolean value into the corresponding <see cref="CanvasMode"/>.
        /// </summary>
        /// <param name="value">The boolean value.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not Used.</param>
        /// <returns>The canvas mode.</returns>
        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // ConvertBack ignores the "not" parameter, so a negated binding would round-trip to
            // the wrong mode.
            if( value is bool canvasMode )
            {
                if( canvasMode )
                    return CanvasMode.Design;
                return CanvasMode.Functional;
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
