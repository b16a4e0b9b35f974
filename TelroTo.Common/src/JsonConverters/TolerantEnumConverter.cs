/*
 * Reads enum values from JSON without failing on unknown input, and writes them as their names. A
 * string is matched to an enum name ignoring case. An integer is accepted when it is a defined
 * value or, for a flags enum, a combination of named flags. Anything else falls back to the member
 * named None (in any case) or the first name, or to null when the target is a nullable enum.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace TelroTo.Common.JsonConverters
{
    public class TolerantEnumConverter : JsonConverter
    {
        // JSON values that cannot be translated to an enum value are mapped to this value.
        private const string EnumDefaultValue = "None";

        public override bool CanConvert(Type objectType)
        {
            var enumType = GetEnumType(objectType);
            // Nullable enums are unwrapped first, so both MyEnum and MyEnum? are handled.
            return enumType != null && enumType.IsEnum;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var enumType = GetEnumType(objectType);
            var isFlags = Attribute.GetCustomAttribute(enumType, typeof(FlagsAttribute)) != null;

            string[] names = Enum.GetNames(enumType);

            if (reader.TokenType == JsonToken.String)
            {
                // Get the enum text value, and use reflection to 
                // look through the values so that we can be case insensitive
                var enumText = reader.Value.ToString();
                if (!string.IsNullOrEmpty(enumText))
                {
                    string match = names.FirstOrDefault(x => string.Equals(x, enumText, StringComparison.OrdinalIgnoreCase));
                    if (match != null)
                    {
                        return Enum.Parse(enumType, match);
                    }
                }
            }
            else if (reader.TokenType == JsonToken.Integer)
            {
                var enumVal = Convert.ToInt32(reader.Value);
                int[] values = (int[])Enum.GetValues(enumType);
                // For a flags enum any integer is parsed, and the text check below rejects values
                // that do not reduce to named flags. With A = 1 and B = 2, 3 reads as "A, B" and
                // is returned, while 8 reads as "8", parses as a number and falls through to the
                // default.
                if (values.Contains(enumVal) || isFlags)
                {
                    object result = System.Enum.Parse(enumType, enumVal.ToString());
                    decimal resultDecimal;
                    if (!decimal.TryParse(result.ToString(), out resultDecimal))
                    {
                        return result;
                    }
                }
            }

            // The value couldn't be translated to a valid enum value.
            // try to parse the enum type from a default value
            if (!IsNullableType(objectType))
            {
                string defaultValue = EnumDefaultValue;
                // This is also reached for JSON null, floats, booleans and empty strings;
                // Enum.GetNames lists names sorted by value, so without a None member the
                // lowest-valued member is used.
                string match = names.FirstOrDefault(x => string.Equals(x, defaultValue, StringComparison.OrdinalIgnoreCase)) ?? names.First();
                return Enum.Parse(enumType, match);
            }

            // A nullable target gets null for anything unrecognised.
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
           // Writes the value's ToString text, which is the member name for a defined single
           // value.
           writer.WriteValue(value.ToString());
        }

        private Type GetEnumType(Type objectType)
        {
            if (!IsNullableType(objectType))
            {
                return objectType;
            }

            return Nullable.GetUnderlyingType(objectType);
        }
        private bool IsNullableType(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
    }
}
