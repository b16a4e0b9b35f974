// Stand-in for the host platform's enumeration helper (Lantedor.Synergis.Common.Base.Helpers.EnumHelper): turns a stored number back into its value.
using System;
using System.Linq;

namespace Lantedor.Synergis.Common.Base.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// The value of <typeparamref name="T"/> that <paramref name="value"/> stands for: the enumeration member of that
        /// number, or for a type that wraps a number, the instance built from it.
        /// </summary>
        public static T SafeCast<T>(int value)
        {
            var type = typeof(T);
            if (type.IsEnum)
                return (T)Enum.ToObject(type, value);

            var constructor = type.GetConstructors().FirstOrDefault(c =>
            {
                var parameters = c.GetParameters();
                return parameters.Length > 0 && parameters[0].ParameterType == typeof(int) && parameters.Skip(1).All(p => p.IsOptional);
            });
            if (constructor == null)
                throw new InvalidCastException($"{type} cannot be made from a number.");
            var arguments = constructor.GetParameters().Select((p, i) => i == 0 ? value : p.DefaultValue).ToArray();
            return (T)constructor.Invoke(arguments);
        }
    }
}
