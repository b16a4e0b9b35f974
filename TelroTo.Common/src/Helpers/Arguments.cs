/*
 * Turns a populated arguments object back into one command line string. CreateArguments asks
 * ArgumentAttributeFinder for the attribute-bound properties of the runtime subclass. It keeps
 * those that HasTrueValue accepts and appends one fragment per property, built by GenerateArgument
 * under the option's first name. This is the counterpart of ArgumentsParser: switches are emitted
 * bare, strings and list items are quoted and escaped, and other values are written as they are.
 */
using TelroTo.Common.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Base class to inherit for command line arguments. <see cref="ArgumentsParser{TArguments}"/>
    /// </summary>
    public abstract class Arguments
    {
        /// <summary>
        /// Create the whole argument line from the post-parsed argument object.
        /// </summary>
        /// <returns> An argument line representing all the filled members of this argument sub-class instance.</returns>
        public string CreateArguments()
        {
            // Fragments are appended in the order the finder returns the options, and each
            // fragment ends with a space, so a non-empty result always has a trailing space.
            string args = string.Empty;
            foreach (var option in ArgumentAttributeFinder.GetArguments(this.GetType()))
            {
                if (HasTrueValue(option.BoundProperty))
                {
                    args += GenerateArgument(option.BoundProperty, option.Argument);
                }
            }

            return args;
        }

        private static bool IsIEnumerable(PropertyInfo property)
        {
            return typeof(IEnumerable).IsAssignableFrom(property.PropertyType);
        }

        private static bool IsNumber(PropertyInfo property)
        {
            // Only these four types count as numbers, and for them HasTrueValue is always true, so
            // a zero value is still written, for example "-count 0 ".
            return (property.PropertyType == typeof(int) ||
                property.PropertyType == typeof(float) ||
                property.PropertyType == typeof(double) ||
                property.PropertyType == typeof(Decimal));
        }

        private static string EscapeValue(object value)
        {
            var text = Convert.ToString(value) ?? string.Empty;
            // Backslashes directly before a quote are doubled and the quote gets its own
            // backslash, so a\"b becomes a\\\"b. A parser that reads 2n backslashes plus an
            // escaped quote as n backslashes and a literal quote then gets the original text back.
            text = Regex.Replace(text, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled because the caller appends a closing quote: C:\dir\
            // becomes C:\dir\\, which keeps that quote from being read as escaped.
            return Regex.Replace(text, @"(\\+)$", @"$1$1");
        }

        private string GenerateArgument(PropertyInfo property, ArgumentsAttribute attribute)
        {
            if (property.PropertyType == typeof(bool))
            {
                // A switch carries no value; it only reaches here when true, because HasTrueValue
                // filters out false switches.
                return $"-{attribute.Names[0]} ";
            }
            else if (property.PropertyType == typeof(string))
            {
                return $"-{attribute.Names[0]} \"{EscapeValue(property.GetValue(this, null))}\" ";
            }
            else if (IsIEnumerable(property))
            {
                // A collection must implement IList for this cast, and each item is quoted and
                // escaped separately: a list of a and b gives -name "a" "b" .
                var values = (IList)property.GetValue(this, null);
                string value = "";
                foreach (var item in values)
                {
                    value += $"\"{EscapeValue(item)}\" ";
                }

                return $"-{attribute.Names[0]} {value}";
            }

            // Any other type falls back to the value's text form, with no quoting or escaping.
            return $"-{attribute.Names[0]} {property.GetValue(this, null)} ";
        }

        private bool HasTrueValue(PropertyInfo property)
        {
            if (IsBoolAndTrue(property))
            {
                return true;
            }

            if (IsStringAndHasValue(property))
            {
                return true;
            }

            if (IsNumber(property))
            {
                return true;
            }

            // Null or empty lists are left out, so an unset collection option adds nothing to the
            // line.
            if (IsIEnumerable(property) && IEnumerableHasValue(property))
            {
                return true;
            }

            return false;
        }

        private bool IEnumerableHasValue(PropertyInfo property)
        {
            IList value = (IList)property.GetValue(this, null);
            return value != null && value.Count > 0;
        }

        private bool IsBoolAndTrue(PropertyInfo property)
        {
            if (property.PropertyType == typeof(bool) && (bool)property.GetValue(this, null))
            {
                return true;
            }

            return false;
        }

        private bool IsStringAndHasValue(PropertyInfo property)
        {
            if (property.PropertyType == typeof(string) && !String.IsNullOrEmpty((string)property.GetValue(this, null)))
            {
                return true;
            }

            return false;
        }
    }
}
