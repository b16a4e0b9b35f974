using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sdk.Scripting.Compiler.Compilers;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results;
using Lantedor.Sdk.Scripting.Compiler.Files;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler
{
    /// <summary>
    /// Helper class to compile macro for Virtual Host and SC Virtual Host.
    /// </summary>
    public class MacroCompiler : IMacroCompiler
    {
        private static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(MacroCompiler));
        private readonly ICompilerFactory m_compilerFactory;
        private readonly IMacroFileManager m_macroFileManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MacroCompiler"/> class.
        /// </summary>
        public MacroCompiler()
            : this(new CompilerFactory(), new MacroFileManager())
        {
        }

        internal MacroCompiler(ICompilerFactory compilerFactory, IMacroFileManager macroFileManager)
        {
            m_compilerFactory = compilerFactory;
            m_macroFileManager = macroFileManager;
        }

        /// <summary>
        /// Compile to a temporary path. Will log any error if possible.
        /// </summary>
        /// <param name="sourceCode">The source code.</param>
        /// <param name="assembliesToReference">The assemblies to reference during compilation.</param>
        /// <param name="codeLanguage">The code language. Default is Roslyn.</param>
        /// <returns>The result of the compilation is returned in an object whose failure/success can be determined by CompilationStatus and the path to the compiled assembly is in CompiledAssemblyFile.</returns>
        public ICompilationDetails Compile(string sourceCode, IReadOnlyCollection<string> assembliesToReference = null, CodeLanguage codeLanguage = CodeLanguage.CsharpRoslyn)
        {
            // A null reference list becomes an empty one, so the compiler factory and reference
            // manager never receive null.
            assembliesToReference ??= new List<string>();

            return Compile(codeLanguage, assembliesToReference, sourceCode);
        }

        internal ICompilationDetails Compile(CodeLanguage codeLanguage, IReadOnlyCollection<string> assembliesToReference, string sourceCode)
        {
            // Inspection is on because this path only validates the macro; the assembly itself is
            // not kept.
            ICompilationDetails result = CompilePrivateAsync(codeLanguage, assembliesToReference, sourceCode, inspectAssembly: true);

            // The assembly is deleted before returning, so the path in the result no longer points
            // to a file. The delete only touches files lying directly in the compilation folder.
            m_macroFileManager.DeleteAssembly(result.CompiledAssemblyFile);

            return result;
        }

        /// <summary>
        /// Compiles a macro that inherits from <see cref="UserMacro"/> to the path specified by the parameter compiledMacro. If the compilation has an error, it is logged and an exception is thrown.
        /// </summary>
        /// <param name="sourceCode">The source code.</param>
        /// <param name="assembliesToReference">The assemblies to reference during compilation. The default reference are already included.</param>
        /// <param name="codeLanguage">The code language. Default is Roslyn.</param>
        /// <returns>The path to the compiled assembly.</returns>
        public FileInfo CompileToFile(string sourceCode, IReadOnlyList<string> assembliesToReference = null, CodeLanguage codeLanguage = CodeLanguage.CsharpRoslyn)
        {
            assembliesToReference ??= new List<string>();

            return CompileToFile(codeLanguage, assembliesToReference, sourceCode);
        }

        internal FileInfo CompileToFile(CodeLanguage codeLanguage, IReadOnlyList<string> assembliesToReference, string sourceCode)
        {
            try
            {
                // No inspection here; the compiled file is left on disk for the caller to load.
                ICompilationDetails results = CompilePrivateAsync(codeLanguage, assembliesToReference, sourceCode, inspectAssembly: false);

                if (results.IsSuccess == false)
                {
                    Logger.Error?.Trace("Errors compiling macro: " + Environment.NewLine + Environment.NewLine
                                                                      + results.Errors.ToList().StringJoin(Environment.NewLine ?? ""));
                    // This exception is caught by the handler below, so a compile failure is
                    // logged twice and always surfaces with the handler's message.
                    throw new InvalidOperationException("Macro failed to compile.");
                }

                return new FileInfo(results.CompiledAssemblyFile);
            }
            catch (Exception ex)
            {
                Logger.Error?.Trace(ex, "Macro Compilation Error : " + ex.Message);
                // Any failure, including the one thrown above, is rethrown without an inner
                // exception; the details exist only in the log.
                throw new InvalidOperationException("Macro failed to compile");
            }
        }

        /// <summary>
        /// Cleans up the macro folder, deletes the macro files.
        /// </summary>
        public void ClearMacroFolder()
        {
            m_macroFileManager.ClearMacroFolder();
        }

        private ICompilationDetails Compile(CodeLanguage codeLanguage, IReadOnlyCollection<string> referenceAssemblies, string sourceCode, bool inspectMacroInstance)
        {
            try
            {
                // Recreates the cached scratch folder if it was removed, before a file name inside
                // it is handed to the compiler.
                m_macroFileManager.EnsureCompilationFolderExists();
                // A new GUID-based file name per call keeps concurrent compilations from writing
                // the same output file.
                ICompiler compiler = m_compilerFactory.Create(codeLanguage, referenceAssemblies, sourceCode, m_macroFileManager.CreateTempFileName(), inspectMacroInstance);

                return compiler.Compile();
            }
            catch (Exception ex)
            {
                Logger.Error?.Trace(ex, "Errors compiling macro.");
                // Every exception becomes an error result, so the public Compile reports failures
                // instead of throwing.
                return CompilationDetailsFactory.CreateError(sourceCode, ex.Message);
            }
        }

        /// <summary>
        /// Runs synchronously; it only forwards to Compile.
        /// </summary>
        private ICompilationDetails CompilePrivateAsync(CodeLanguage codeLanguage, IReadOnlyCollection<string> assembliesToReference, string sourceCode, bool inspectAssembly)
        {
            return Compile(codeLanguage, assembliesToReference, sourceCode, inspectAssembly);
        }
    }
}
