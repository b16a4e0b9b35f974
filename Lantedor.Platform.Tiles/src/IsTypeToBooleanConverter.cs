/*
 * Converts in one direction only and passes the type test to the IsImplementationOf extension,
 * called on the value's runtime type with the parameter Type. A null value, or a parameter that is
 * not a Type, yields DependencyProperty.UnsetValue, so the binding falls back to its FallbackValue
 * or the target's default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Synergis.Tiles
{

    /// <summary>
    /// Returns whether the type of the value implements the type given as parameter.
    /// </summary>
    [ValueConversion(typeof(object), typeof(bool))]
    public sealed class IsTypeToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                Type type = parameter as Type;
                if (type != null)
                {
                    return value.GetType().IsImplementationOf(type);
                }
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always throws, because a bool result cannot be turned back into the original object.
            throw new NotSupportedException();
        }

        #endregion
    }
}
