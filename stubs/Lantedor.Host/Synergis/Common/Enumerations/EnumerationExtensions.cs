// Stand-in for the host platform's enumeration helpers: reads an enum member's EnumerationAttribute.
using System;
using System.Reflection;

namespace Lantedor.Synergis.Common.Enumerations
{
    public static class EnumerationExtensions
    {
        /// <summary>The member's attribute, or null when the member has none.</summary>
        public static EnumerationAttribute GetEnumerationAttribute(this Enum value)
            => value.GetType().GetField(value.ToString())?.GetCustomAttribute<EnumerationAttribute>();

        /// <summary>The member's attribute of that type, or null when the member has none.</summary>
        public static T GetAttributeOfType<T>(this Enum value) where T : Attribute
            => value.GetType().GetField(value.ToString())?.GetCustomAttribute<T>();

        /// <summary>The member's parent enumeration attribute, or null when the member has none.</summary>
        public static ParentEnumerationAttribute GetParentEnumerationAttribute(this Enum value)
            => value.GetAttributeOfType<ParentEnumerationAttribute>();
    }
}

