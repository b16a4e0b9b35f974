using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Files
{
    /// <summary>
    /// The macro file manager tool interface.
    /// </summary>
    interface IMacroFileManager
    {
        /// <summary>
        /// Removes the contents of the compilation folder, which includes assemblies referenced by
        /// earlier compilation details.
        /// </summary>
        void ClearMacroFolder();

        /// <summary>
        /// Create a temporary file.
        /// </summary>
        /// <returns> Returns the temporary file name without extension. </returns>
        string CreateTempFileName();

        /// <summary>
        /// Deletes the specified assembly compilation details.
        /// </summary>
        /// <param name="compilationDetails">The compilation details.</param>
        bool DeleteAssembly(ICompilationDetails compilationDetails);

        /// <summary>
        /// Deletes the specified assembly.
        /// </summary>
        /// <param name="assemblyFile">The assembly file.</param>
        bool DeleteAssembly(string assemblyFile);

        /// <summary>
        /// Ensure that the compilation folder exists.
        /// </summary>
        void EnsureCompilationFolderExists();
    }
}
