// Stand-in for the host platform's assembly-level type mapping: a plug-in assembly names, for a contract
// type, the class that implements it; the host finds the mappings of a set of files.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lantedor.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class AssemblyLevelMappingAttribute : Attribute
    {
        public AssemblyLevelMappingAttribute(Type contract, Type implementation)
        {
            Contract = contract;
            Implementation = implementation;
        }

        public Type Contract { get; }
        public Type Implementation { get; }

        public class Mapping
        {
            public string AssemblyFile { get; set; }
            public string TypeFullName { get; set; }
        }

        /// <summary>
        /// The mappings for <paramref name="contract"/> declared by the given assembly files. Files that are no
        /// .NET assembly, or that cannot be loaded, are skipped.
        /// </summary>
        public static IEnumerable<Mapping> Find(Type contract, IEnumerable<string> assemblyFiles)
        {
            var found = new List<Mapping>();
            foreach (var file in assemblyFiles)
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException) { continue; }
                catch (System.IO.FileLoadException) { continue; }
                object[] attributes;
                try
                {
                    attributes = assembly.GetCustomAttributes(typeof(AssemblyLevelMappingAttribute), false);
                }
                catch (Exception) { continue; }
                foreach (AssemblyLevelMappingAttribute a in attributes)
                    if (a.Contract == contract || a.Contract.FullName == contract.FullName)
                        found.Add(new Mapping { AssemblyFile = file, TypeFullName = a.Implementation.FullName });
            }
            return found;
        }
    }
}
