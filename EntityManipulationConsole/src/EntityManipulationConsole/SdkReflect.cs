using System;
using System.Linq;
using System.Reflection;

namespace EntityManipulationConsole
{
    /// <summary>
    /// Reads an SDK entity property by name, for properties that not every SDK version has. The first of
    /// the given names that the object has and that holds a value wins; a missing property or a getter
    /// that throws gives the empty value.
    /// </summary>
    static class SdkReflect
    {
        public static string Read(object target, params string[] names) => Value(target, names)?.ToString() ?? "";

        public static Guid ReadGuid(object target, params string[] names) => Value(target, names) is Guid guid ? guid : Guid.Empty;

        public static int ReadInt(object target, params string[] names)
        {
            var value = Value(target, names);
            try { return value == null ? 0 : Convert.ToInt32(value); }
            catch (Exception) { return 0; }
        }

        private static object Value(object target, string[] names)
        {
            if (target == null)
                return null;
            foreach (var name in names)
            {
                var property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || property.GetIndexParameters().Any())
                    continue;
                try
                {
                    var value = property.GetValue(target);
                    if (value != null)
                        return value;
                }
                catch (Exception) { }
            }
            return null;
        }
    }
}
