// Stand-in for the host platform's reflection helpers (Lantedor.Reflection.ReflectionUtils).
using System;

namespace Lantedor.Reflection
{
    public static class ReflectionUtils
    {
        /// <summary>The type's full name as Assembly.CreateInstance and AppDomain.CreateInstance take it ("Ns.Outer+Inner").</summary>
        public static string GetFullName(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            return type.FullName ?? (type.Namespace == null ? type.Name : type.Namespace + "." + type.Name);
        }
    }
}
