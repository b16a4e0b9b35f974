using System;
using System.Linq;
using System.Reflection;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Converts between this SDK's public enumerations and the media player's own, into <typeparamref name="T"/>.
    /// The public members carry <see cref="EnumerationConverterAttribute"/>; where a public enumeration has none
    /// (the SDK's own enumerations), members are matched by name. Flags are converted one member at a time.
    /// </summary>
    internal static class EnumerationConverter<T>
        where T : struct, Enum
    {
        /// <summary>The media player's value of <paramref name="external"/>, a value of a public enumeration.</summary>
        public static T ConvertToInternal(Enum external)
        {
            long result = 0;
            foreach (var field in Members(external.GetType()))
            {
                var value = (Enum)field.GetValue(null);
                if (!EnumerationMatch.Contains(external, value))
                    continue;
                var attribute = field.GetCustomAttribute<EnumerationConverterAttribute>();
                if (attribute?.InternalValue is T mapped)
                    result |= Convert.ToInt64(mapped);
                else if (attribute == null && Enum.IsDefined(typeof(T), field.Name))
                    result |= Convert.ToInt64(Enum.Parse(typeof(T), field.Name));
            }
            return (T)Enum.ToObject(typeof(T), result);
        }

        /// <summary>The public value of <paramref name="internal"/>, a value of the media player's enumeration.</summary>
        public static T ConvertToExternal(Enum @internal)
        {
            long result = 0;
            foreach (var field in Members(typeof(T)))
            {
                var attribute = field.GetCustomAttribute<EnumerationConverterAttribute>();
                bool matches = attribute != null
                    ? attribute.InternalValue.GetType() == @internal.GetType() && EnumerationMatch.Contains(@internal, attribute.InternalValue)
                    : Enum.IsDefined(@internal.GetType(), field.Name) && EnumerationMatch.Contains(@internal, (Enum)Enum.Parse(@internal.GetType(), field.Name));
                if (matches)
                    result |= Convert.ToInt64(field.GetValue(null));
            }
            return (T)Enum.ToObject(typeof(T), result);
        }

        private static FieldInfo[] Members(Type enumType) => enumType.GetFields(BindingFlags.Public | BindingFlags.Static);
    }

    internal static class EnumerationMatch
    {
        /// <summary>
        /// Whether <paramref name="value"/> holds <paramref name="member"/>: every bit of it for [Flags] enumerations
        /// (a zero member only when the value is zero), equality otherwise.
        /// </summary>
        public static bool Contains(Enum value, Enum member)
        {
            long v = Convert.ToInt64(value), m = Convert.ToInt64(member);
            if (m == 0 || !value.GetType().IsDefined(typeof(FlagsAttribute), false))
                return v == m;
            return (v & m) == m;
        }
    }
}
