using System.Collections.Generic;
using System.IO;
using Lantedor.Sdk.Scripting.Compiler.Compilers;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler
{
    /// <summary>
    /// Compiles a piece of source code.
    /// </summary>
    public interface IMacroCompiler
    {
        /// <summary>
        /// Compiles the input source to a memory stream.
        /// </summary>
        /// <param name="sourceCode">The source code to compile.</param>
        /// <param name="assembliesToReference"> The assemblies to reference </param>
        /// <param name="codeLanguage"> The source code programming language.</param>
        ICompilationDetails Compile(string sourceCode, IReadOnlyCollection<string> assembliesToReference = null, CodeLanguage codeLanguage = CodeLanguage.CsharpRoslyn);

        /// <summary>
        /// Compiles the input source to a disk file.
        /// </summary>
        /// <param name="sourceCode">The source code to compile.</param>
        /// <param name="assembliesToReference"> The assemblies to reference </param>
        /// <param name="codeLanguage"> The source code programming language.</param>
        FileInfo CompileToFile(string sourceCode, IReadOnlyList<string> assembliesToReference = null, CodeLanguage codeLanguage = CodeLanguage.CsharpRoslyn);
    }
}
