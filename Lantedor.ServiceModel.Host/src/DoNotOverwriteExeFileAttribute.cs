using System;
using System.Linq;
using System.Reflection;

namespace Lantedor.ServiceModel.Host
{
    /// <summary>
    /// Prevent MSBuild from deploying this executable into the output directory.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class DoNotOverwriteExeFileAttribute : Attribute
    {
        /// <summary>
        /// Returns a value indicating if the assembly has this attribute.
        /// This method is using a separate <see cref="AppDomain"/> to load the assembly as reflection only.
        /// </summary>
        /// <param name="filePath">The path of the assembly.</param>
        /// <returns>True if the attribute exists; false if it doesn't or if the file was not found.</returns>
        public static bool IsDefined(string filePath)
        {
            // The separate domain exists so the reflection-only load can be dropped by unloading
            // it; assemblies cannot be unloaded from the current domain.
            var appDomain = AppDomain.CreateDomain("RoleLoading", null, AppDomain.CurrentDomain.SetupInformation);
            var loader = new AssemblyLoader(filePath);
            // The loader is serializable, so it is copied into the new domain and Load runs there,
            // not here.
            appDomain.DoCallBack(loader.Load);
            // The result comes back through domain data because Load returns nothing across the
            // boundary; it is always set unless Load throws something other than
            // FileNotFoundException.
            var result = (bool)appDomain.GetData("Overwrite")!;
            AppDomain.Unload(appDomain);
            return result;
        }

        [Serializable]
        private class AssemblyLoader
        {
            private readonly string m_filepath;

            public AssemblyLoader(string filepath)
            {
                m_filepath = filepath;
            }

            public void Load()
            {
                // Reflection-only loads do not resolve dependencies on their own, so every
                // referenced assembly has to be supplied through this handler.
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += LoadAssemblyDependency;
                try
                {
                    // Compared by full name because a type from a reflection-only context is never
                    // the same Type object as the one loaded here.
                    var overwrite = CustomAttributeData.GetCustomAttributes(Assembly.ReflectionOnlyLoadFrom(m_filepath))
                        .Any(x => x.AttributeType.FullName == typeof(DoNotOverwriteExeFileAttribute).FullName);

                    AppDomain.CurrentDomain.SetData("Overwrite", overwrite);
                }
                catch (System.IO.FileNotFoundException)
                {
                    AppDomain.CurrentDomain.SetData("Overwrite", false);
                }
            }
        }

        private static Assembly LoadAssemblyDependency(object sender, ResolveEventArgs args)
        {
            return Assembly.ReflectionOnlyLoad(args.Name);
        }
    }
}
