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
    }
}
