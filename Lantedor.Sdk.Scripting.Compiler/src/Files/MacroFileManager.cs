/*
 * Manages a scratch folder for compiled macro files under the system temp path, names new files
 * with a GUID, and deletes them. The folder path is cached in a static field that all instances
 * share. GetCompilationFolder rebuilds that path if the cached folder has vanished, and falls back
 * to the temp root if the subfolder can't be created. Deletes only touch files inside the current
 * folder.
 */
using System;
using System.IO;
using System.Threading;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Sdk.Scripting.Compiler.Files
{
    internal class MacroFileManager : IMacroFileManager
    {
        public const string DefaultCompilationFolder = "SCMacroCompileOutput";
        public const string MacroExtension = "lantedorSCmacro";

        private static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(MacroFileManager));
        private static string s_compilationFolder;

        public void ClearMacroFolder()
        {
            DeleteAssemblies("*." + MacroExtension);
        }

        public string CreateTempFileName()
        {
            // A new GUID in "N" format (32 hex digits, no hyphens) plus the extension gives a name
            // such as <32 hex digits>.lantedorSCmacro inside the current folder.
            return Path.Combine(GetCompilationFolder(), string.Format("{0:N}.{1}", Guid.NewGuid(), MacroExtension));
        }

        public bool DeleteAssembly(Interfaces.Compilation.ICompilationDetails compilationDetails)
        {
            return DeleteAssembly(compilationDetails?.CompiledAssemblyFile);
        }

        public bool DeleteAssembly(string assemblyFile)
        {
            // The directory must equal the compilation folder as a string, otherwise false is
            // returned and nothing is deleted. A null path gives a null directory and so also
            // returns false.
            return Path.GetDirectoryName(assemblyFile) == GetCompilationFolder() && DeleteAssemblies(Path.GetFileName(assemblyFile));
        }

        public void EnsureCompilationFolderExists()
        {
            // Does nothing until GetCompilationFolder has cached a path, and then only recreates
            // that cached folder. A failure is logged at debug level and swallowed.
            if (s_compilationFolder == null)
            {
                return;
            }

            try
            {
                Directory.CreateDirectory(s_compilationFolder);
            }
            catch (Exception ex)
            {
                Logger.Debug?.Trace(ex, "EnsureCompilationFolderExists failed");
            }
        }

        private static string GetCompilationFolder()
        {
            if (s_compilationFolder != null)
            {
                // A cached folder that has since been removed is dropped, so the folder is chosen
                // again below.
                if (Directory.Exists(s_compilationFolder))
                {
                    return s_compilationFolder;
                }

                s_compilationFolder = null;
            }

            string compilationFolder = Path.Combine(Path.GetTempPath(), DefaultCompilationFolder);

            try
            {
                Directory.CreateDirectory(compilationFolder);
            }
            catch (Exception ex)
            {
                Logger.Warning?.Trace(ex, $"Failed to use {compilationFolder} as macros scratch folder");
                // If creating the subfolder fails, the temp root itself is used, so
                // ClearMacroFolder then matches macro files directly in the temp root.
                compilationFolder = Path.GetTempPath();
            }

            // thread safe substitution if we detected a good compilation folder.
            Interlocked.CompareExchange(ref s_compilationFolder, compilationFolder, null);

            // Returns the field rather than the local: if another thread stored a folder first,
            // CompareExchange leaves that value in place and it is the one returned.
            return s_compilationFolder;
        }

        private bool DeleteAssemblies(string searchPattern)
        {
            bool allFilesDeleted = true;

            // The pattern is either a single file name from DeleteAssembly, matching one file, or
            // "*.lantedorSCmacro" from ClearMacroFolder, matching every macro file.
            Directory.GetFiles(GetCompilationFolder(), searchPattern).ForEach(x =>
            {
                try
                {
                    File.Delete(x);
                }
                catch
                {
                    // A failed delete doesn't stop the loop, it only makes the result false. If
                    // nothing matches, the result stays true.
                    allFilesDeleted = false;
                }
            });

            return allFilesDeleted;
        }
    }
}
