using System.Collections.Generic;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers
{
    /// <summary>
    /// Factory to create a compiler based on the defined <see cref="CodeLanguage"/>.
    /// </summary>
    interface ICompilerFactory
    {
        /// <summary>
        /// Creates a compiler based on <see cref="CodeLanguage"/>.
        /// </summary>
        /// <param name="codeLanguage">The required programming language.</param>
        /// <param name="referenceAssemblies">The assembly references.</param>
        /// <param name="sourceCode">The source code to compile.</param>
        /// <param name="tempFileName"> Temporary file name. </param>
        /// <param name="inspectMacroInstance">Set this to true to inspect macro instance.</param>
        ICompiler Create(CodeLanguage codeLanguage, IReadOnlyCollection<string> referenceAssemblies, string sourceCode, string tempFileName, bool inspectMacroInstance);
    }
}
