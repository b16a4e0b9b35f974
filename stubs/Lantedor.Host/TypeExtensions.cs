// Stand-in for the host platform's reflection helpers.
using System;
using System.Linq;

namespace Lantedor
{
    public static class TypeExtensions
    {
        /// <summary>The full name as written in C#: "System.Collections.Generic.List&lt;System.String&gt;" rather than "List`1[...]".</summary>
        public static string GetFriendlyTypeFullName(this Type type)
        {
            if (!type.IsGenericType)
                return type.FullName ?? type.Name;
            var name = type.GetGenericTypeDefinition().FullName ?? type.Name;
            name = name.Substring(0, name.IndexOf('`'));
            return name + "<" + string.Join(", ", type.GetGenericArguments().Select(GetFriendlyTypeFullName)) + ">";
        }

        /// <summary>The type's first attribute of type T (declared on it, or inherited when asked), or false.</summary>
        public static bool TryGetFirstAttribute<T>(this Type type, out T attribute, bool inherit = false) where T : Attribute
        {
            attribute = type.GetCustomAttributes(typeof(T), inherit).OfType<T>().FirstOrDefault();
            return attribute != null;
        }
    
        /// <summary>Whether the type is, derives from or implements that type.</summary>
        public static bool IsImplementationOf(this Type type, Type baseOrInterface)
        {
            return type != null && baseOrInterface != null && baseOrInterface.IsAssignableFrom(type);
        }
    }
}
