/*
 * Finds the member of a runtime enum type whose T attribute Value equals the given string,
 * ignoring case. Blank input, or no match, yields the enum's zero value from
 * Activator.CreateInstance.
 */
using TelroTo.Business.Attributes;
using TelroTo.Business.Extensions;
using System;
using System.Linq;

namespace TelroTo.Business.Helpers
{
    public static class EnumHelper
    {
        public static Enum MapEnumFromAttributeValue<T>(Type type, string value) where T : ValueAttribute
        {
            if (!type.IsEnum)
            {
                throw new ArgumentException("Invalid enum type.");
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                return (Enum)Activator.CreateInstance(type);
            }

            return Enum.GetValues(type).Cast<Enum>().FirstOrDefault(x => value.Equals(x.GetAttributeOfType<T>()?.Value, StringComparison.InvariantCultureIgnoreCase)) ?? (Enum)Activator.CreateInstance(type);
        }
    }
}
