// Stand-in for the host platform's plug-in type scan (Lantedor.Reflection.AssemblyHelper): loads the assemblies beside the program that match a file pattern.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Lantedor.Reflection
{
    public static class AssemblyHelper
    {
        /// <summary>
        /// The concrete types that implement or derive from <paramref name="baseType"/> in the assemblies of the
        /// program's folder whose file name matches <paramref name="searchPattern"/>; files that don't load are skipped.
        /// </summary>
        public static IEnumerable<Type> GetTypes(string searchPattern, Type baseType)
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                yield break;

            foreach (var file in Directory.GetFiles(folder, searchPattern))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (Exception ex) when (ex is BadImageFormatException || ex is FileLoadException || ex is ReflectionTypeLoadException)
                {
                    continue;
                }

                foreach (var type in types)
                {
                    if (!type.IsAbstract && !type.IsInterface && baseType.IsAssignableFrom(type))
                        yield return type;
                }
            }
        }
    }
}
