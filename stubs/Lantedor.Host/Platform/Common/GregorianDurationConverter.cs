// Stand-in for the host platform's calendar duration: converts a GregorianDuration to and from its ISO 8601 text.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Lantedor.Platform.Common
{
    /// <summary>Converts a <see cref="GregorianDuration"/> to and from its ISO 8601 text.</summary>
    public class GregorianDurationConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            => destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
                return GregorianDuration.TryParse(text, out var duration) ? duration : throw new FormatException("Not a duration: " + text);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            => destinationType == typeof(string) && value is GregorianDuration duration ? duration.ToString() : base.ConvertTo(context, culture, value, destinationType);
    }
}
