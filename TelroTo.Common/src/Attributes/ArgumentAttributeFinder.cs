/*
 * Finds the instance properties of a type, public and non-public, that carry an ArgumentsAttribute
 * and pairs each one with its attribute. GetArguments walks the properties and keeps the matches,
 * and both PropertyIsArgument overloads use the same lookup, RetrieveArgumentAttribute. The pairs
 * come back in the order GetProperties yields them, and a type with no tagged property gives an
 * empty list, not null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TelroTo.Common.Attributes
{
    internal static class ArgumentAttributeFinder
    {
        /// <summary>
        /// Will retrieve all PropertyInfo of a given type that use the ArgumentAttribute.
        /// </summary>
        public static List<ArgumentPairedOptions> GetArguments(Type classType)
        {
            // Static properties are left out, and private tagged properties are bound along with
            // public ones.
            var classProperties = classType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).ToList();
            var argumentProperties = new List<ArgumentPairedOptions>();
            foreach (PropertyInfo classProperty in classProperties)
            {
                if (PropertyIsArgument(classProperty, out ArgumentsAttribute attribute))
                {
                    argumentProperties.Add(new ArgumentPairedOptions
                                           {
                                               Argument = attribute,
                                               BoundProperty = classProperty
                                           });
                }
            }
            
            return argumentProperties;
        }

        public static bool PropertyIsArgument(PropertyInfo property)
        {
            return RetrieveArgumentAttribute(property.GetCustomAttributes(true)) != null;
        }

        public static bool PropertyIsArgument(PropertyInfo property, out ArgumentsAttribute attribute)
        {
            attribute = RetrieveArgumentAttribute(property.GetCustomAttributes(true));
            return attribute != null;
        }
        
        /// <summary>
        /// Returns the first ArgumentsAttribute in the sequence, or null when there is none; with
        /// AllowMultiple = false a property can carry only one anyway.
        /// </summary>
        private static ArgumentsAttribute RetrieveArgumentAttribute(IEnumerable<object> propertyCustomAttributes)
        {
            foreach (var customAttribute in propertyCustomAttributes)
            {
                if (customAttribute is ArgumentsAttribute argumentsAttribute)
                {
                    return argumentsAttribute;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// As a struct, a default value has both BoundProperty and Argument null.
    /// </summary>
    internal struct ArgumentPairedOptions
    {
        public PropertyInfo BoundProperty { get; set; }
        
        public ArgumentsAttribute Argument { get; set; }
    }
}
