/*
 * Maps the six comparison members of ExpressionType to their operator symbols for display. The
 * conversion is one-way, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converter to convert ExpressionType to a text for mathemetical symbol: >, <, >=, <=, =, <>
    /// </summary>
    public class ExpressionTypeToTextConverter : IValueConverter
    {
        /// <summary>
        /// Convert.
        /// </summary>
        /// <returns>Returns the converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed ExpressionType unboxes here; a value of any other type, or null, gives null
            // and falls through to the empty string.
            ExpressionType? expressionValue = value as ExpressionType?;
            if (expressionValue != null)
            {
                switch (expressionValue.Value)
                {
                    case ExpressionType.LessThan:
                        return "<";
                    case ExpressionType.GreaterThan:
                        return ">";
                    case ExpressionType.LessThanOrEqual:
                        return "<=";
                    case ExpressionType.GreaterThanOrEqual:
                        return ">=";
                    case ExpressionType.NotEqual:
                        return "<>";
                    case ExpressionType.Equal:
                        return "=";
                }
            }

            // Also reached for ExpressionType members outside the six comparisons, such as Add, so
            // callers get "" rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Convert back.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Conversion back is not supported.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding using this converter must be one-way, because every attempt to write
            // back throws.
            throw new NotSupportedException();
        }
    }
}
