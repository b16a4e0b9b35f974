using System;
using System.ComponentModel;
using System.Linq;
using TelroTo.Common.Resources;

namespace TelroTo.Common
{
    /// <summary>
    /// Manager for managing Enum with its associated description attributes
    /// </summary>
    public class EnumDescriptionManager
    {
        /// <summary>
        /// Get the Attribute value associated with an enum
        /// </summary>
        /// <typeparam name="T">The attribute type to look for on the enum</typeparam>
        /// <param name="enumValue">The enum to get the attribute value for</param>
        /// <returns>The attribute value</returns>
        public T GetAttributeValueFromEnum<T>(Enum enumValue)
        {
            // Throws if enumValue is null; Enum.GetName returns null for an undefined numeric
            // value, so GetMember would then throw before the null check below.
            Type type = enumValue.GetType();
            var memInfo = type.GetMember(Enum.GetName(type, enumValue)).FirstOrDefault();
            if (memInfo == null)
            {
                throw new ArgumentException(CommonResources.STE_ERROR_INVALID_ARGUMENT, CommonResources.STE_ENUM_VALUE_ARGUMENT_EXCEPTION);
            }
            var attributes =
                memInfo.GetCustomAttributes(typeof(T), false)
                    .OfType<T>();
            // SingleOrDefault throws if the member carries more than one attribute of type T.
            var descriptionValue = attributes.SingleOrDefault();
            // For a value-type T the default is not null, so a missing attribute returns
            // default(T) instead of throwing.
            if (descriptionValue == null)
            {
                throw new ApplicationException(string.Format(CommonResources.STE_ERROR_INVALID_ATTRIBUTE, Enum.GetName(type,enumValue)));
            }
            return descriptionValue;
        }

        /// <summary>
        /// Get the Enum from the Description attribute match
        /// </summary>
        /// <typeparam name="T">The Enum containing the Description attribute</typeparam>
        /// <param name="description">The description to get the enum by</param>
        /// <returns>The resolved enum</returns>
        public T GetEnumFromDescription<T>(string description)
        {
            Type type = typeof(T);
            if (!type.IsEnum)
            {
                throw new ArgumentException(CommonResources.STE_ERROR_INVALID_ARGUMENT, CommonResources.STE_DESCRIPTION_ARGUMENT_EXCEPTION);
            }
            // Fields are checked in declaration order and the first match wins, so two members
            // with the same description resolve to the earlier one.
            foreach (var field in type.GetFields())
            {
                var attribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attribute != null)
                {
                    // Throws if description is null and the attribute's text does not match first.
                    if (attribute.Description.Equals(description, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    // A member without a Description attribute is matched by its own name, also
                    // ignoring case.
                    if (field.Name.Equals(description, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }
            // No match gives default(T), which is the enum's zero value whether or not a member
            // defines zero.
            return default(T);
        }
    }
}
