/*
 * Maps a CanvasMode binding value to a Visibility. A ConverterParameter of "not" switches to a
 * stricter rule. A value of any other type yields DependencyProperty.UnsetValue, so the binding
 * falls back to its own fallback value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    [ValueConversion(typeof(CanvasMode), typeof(Visibility))]
    public sealed class CanvasModeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is CanvasMode canvasMode)
            {
                // With "not", only Normal is shown and every other mode collapses; without it,
                // only Hide collapses.
                if (parameter != null && parameter.ToString() == "not")
                {
                    return canvasMode == CanvasMode.Normal ? Visibility.Visible : Visibility.Collapsed;
                }

                return canvasMode == CanvasMode.Hide ? Visibility.Collapsed : Visibility.Visible;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
