// Stand-in for the host platform's enum helpers (Lantedor).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Lantedor
{
    public static class EnumFieldExtensions
    {
        /// <summary>The attributes of type T on the enum member's field (empty when it has none).</summary>
        public static T[] GetFieldAttributes<T>(this Enum value) where T : Attribute
        {
            var field = value.GetType().GetField(value.ToString());
            return field == null ? new T[0] : field.GetCustomAttributes(typeof(T), false).OfType<T>().ToArray();
        }
    }
}
