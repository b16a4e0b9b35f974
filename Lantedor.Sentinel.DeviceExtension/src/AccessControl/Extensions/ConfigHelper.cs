/*
 * Turns configuration objects into readable text by reflection. GetSectionName takes the section
 * name from ConfigurationClassAttribute or falls back to the type name. GetConfiguration lists
 * each property marked with ConfigurationPropertyAttribute as name="value", followed by its
 * default and description. It needs two passes: the first finds the widest entry so the second can
 * pad every line to one column. Values that differ from their default get a "*** " marker, and
 * lines are emitted sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using Lantedor.Configuration;

namespace Lantedor.AccessControl.Extensions
{
    public static class ConfigHelper
    {
        /// <summary>
        /// Returns the DefaultName of the first ConfigurationClassAttribute declared on the type
        /// itself, since inherited attributes are not searched, and falls back to the type's short
        /// name when the attribute is absent or its name is empty.
        /// </summary>
        public static string GetSectionName(object config)
        {
            if (config == null)
                throw new ArgumentNullException(nameof(config));

            var type = config.GetType();
            var section = type.Name;

            var attrs = type.GetCustomAttributes(typeof(ConfigurationClassAttribute), false);
            if (attrs.Length == 0)
                return section;

            var name = ((ConfigurationClassAttribute)attrs[0]).DefaultName;
            if (string.IsNullOrEmpty(name))
                return section;

            return name;
        }

        /// <summary>
        /// config is not null-checked, so a null argument throws NullReferenceException at GetType.
        /// </summary>
        public static string GetConfiguration(object config)
        {
            var builder = new StringBuilder();
            var properties = config.GetType().GetProperties();
            builder.AppendLine();

            var sortedProps = new SortedDictionary<string, object>();

            var maxLength = 0;

            foreach (var property in properties)
            {
                var attrs = property.GetCustomAttributes(typeof(ConfigurationPropertyAttribute), false);
                if (attrs.Length == 0)
                    continue;

                var name = GetName(property, attrs);
                var value = GetValue(config, property);
                // The 3 covers the equals sign and the two quotes that MakeNiceMessage adds around
                // the value; for example, name "Port" with value "80" gives 4 + 2 + 3 + 5 = 14.
                var messageLength = name.Length + value.Length + 3 + 5;

                if (messageLength > maxLength)
                    maxLength = messageLength;
            }

            foreach (var property in properties)
            {
                var attrs = property.GetCustomAttributes(typeof(ConfigurationPropertyAttribute), false);
                if (attrs.Length == 0)
                    continue;

                var name = GetName(property, attrs);
                var desc = GetDescription(property);
                var defaultValue = GetDefaultValue((ConfigurationPropertyAttribute)attrs[0], property);
                var value = GetValue(config, property);

                var completeMessage = MakeNiceMessage(name, value, defaultValue, desc, maxLength);
                // Two properties resolving to the same name make Add throw ArgumentException; the
                // dictionary orders lines by name using the default string comparer.
                sortedProps.Add(name, completeMessage);
            }

            foreach (var s in sortedProps)
            {
                builder.Append(s.Value);
            }

            builder.AppendLine();

            return builder.ToString();
        }

        private static string MakeNiceMessage(string name, string value, string defaultValue, string desc, int length)
        {
            length += 4; // We need at least 4 spaces between each property to be a little bit readable
            string nameValuePair = string.Format("{0}=\"{1}\"", name, value);
            // Both arguments are strings here, so this is an ordinal string comparison.
            bool isModified = !ValuesAreEqual(value, defaultValue);
            // Continuing the example, length 14 becomes 18: an unmodified Port="80" is padded to
            // 18 characters, while a modified one is padded to 14 and followed by the
            // four-character "*** ", so the [default] column lines up either way.
            var lengthFormat = "{0,-" + (isModified ? (length - 4).ToString() : length.ToString()) + "}{3}[{1}] - {2}\n";
            return string.Format(lengthFormat, nameValuePair, defaultValue, desc, isModified ? "*** " : string.Empty);
        }

        public static string GetName(PropertyInfo propertyInfo, object[] attr)
        {
            var name = ((ConfigurationPropertyAttribute)attr[0]).Name;
            if (!string.IsNullOrEmpty(name))
                return name;

            return propertyInfo.Name;
        }

        /// <summary>
        /// Returns the property's ToString text, or an empty string for null. TimeSpan and Guid
        /// values are parsed back and reformatted, giving the same text form that GetDefaultValue
        /// produces.
        /// </summary>
        public static string GetValue(object obj, PropertyInfo propertyInfo)
        {
            var value = string.Empty;
            var v = propertyInfo.GetValue(obj, null);
            if (v == null)
                return string.Empty;

            value = v.ToString();

            if (propertyInfo.PropertyType == typeof(TimeSpan))
            {
                value = TimeSpan.Parse(value).ToString();
            }
            if (propertyInfo.PropertyType == typeof(Guid))
            {
                value = Guid.Parse(value).ToString();
            }

            return value;
        }

        /// <summary>
        /// The attribute's default may be given as text; for TimeSpan and Guid properties it is
        /// parsed into that type first, so a default of "0:5:0" compares equal to the value
        /// "00:05:00". A default that does not parse throws out of GetConfiguration.
        /// </summary>
        private static string GetDefaultValue(ConfigurationPropertyAttribute attr, PropertyInfo propertyInfo)
        {
            var value = attr.DefaultValue;
            if (value == null)
                return string.Empty;

            if (propertyInfo.PropertyType == typeof(TimeSpan))
            {
                value = TimeSpan.Parse(value.ToString());
            }
            if (propertyInfo.PropertyType == typeof(Guid))
            {
                value = Guid.Parse(value.ToString());
            }
            return value.ToString();
        }

        /// <summary>
        /// Returns the first PropertyDescriptionAttribute's text, or an empty string when the
        /// property has none.
        /// </summary>
        private static string GetDescription(PropertyInfo propertyInfo)
        {
            PropertyDescriptionAttribute[] attrs = (PropertyDescriptionAttribute[])(propertyInfo.GetCustomAttributes(typeof(PropertyDescriptionAttribute), false));
            if (attrs.Length > 0)
                return attrs[0].Description;
            return string.Empty;

        }

        private static bool ValuesAreEqual(object val, object val2)
        {
            if (val == null && val2 == null)
                return true;

            if (val == null)
                return val2.Equals(val);

            return val.Equals(val2);
        }
    }
}
