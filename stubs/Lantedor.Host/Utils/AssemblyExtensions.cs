// Stand-in for the host platform's reflection helpers (Lantedor.Utils): the types of an assembly that could be loaded.
using System;
using System.Linq;
using System.Reflection;

namespace Lantedor.Utils
{
    public static class AssemblyExtensions
    {
        /// <summary>The assembly's types; when some fail to load, the ones that loaded.</summary>
        public static Type[] SafeGetTypes(this Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
