using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.Converters
{
    /// <summary>
    /// Converts a report value holding a member of <typeparamref name="TEnum"/> (the member or its number) into the
    /// member's text.
    /// </summary>
    /// <typeparam name="TEnum">The enumeration the value belongs to.</typeparam>
    [ValueConversion(typeof(int), typeof(string))]
    public sealed class EnumToTextConverter<TEnum> : FieldConverter where TEnum : struct, Enum
    {
        /// <summary>
        /// Gives the text of the member; empty when the value is no member's number.
        /// </summary>
        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }

            object number = value is TEnum ? value : System.Convert.ChangeType(value, Enum.GetUnderlyingType(typeof(TEnum)), CultureInfo.InvariantCulture);
            return Lantedor.Platform.Common.Core.Converters.EnumToTextConverter.ConvertEnumToText((Enum)Enum.ToObject(typeof(TEnum), number));
        }
    }
}
