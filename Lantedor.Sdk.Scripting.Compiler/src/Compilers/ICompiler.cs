using System;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers
{
    /// <summary>
    /// Code languages supported by the MacroCompilation engine.
    /// </summary>
    public enum CodeLanguage
    {
        /// <summary>
        /// Zero is reserved for an unset value, so a default(CodeLanguage) never selects a
        /// compiler.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Legacy compiler.
        /// </summary>
        CsharpLegacy,

        /// <summary>
        /// Roslyn compiler.
        /// </summary>
        CsharpRoslyn,

        /// <summary>
        /// Visual basic compiler.
        /// </summary>
        Visualbasic
    }

    /// <summary>
    /// Compiler interface
    /// </summary>
    interface ICompiler : IDisposable
    {
        /// <summary>
        /// Compiles the input source code based on the specified compiler
        /// </summary>
        /// <returns>Returns an instance of <see cref="ICompilationDetails"/>.</returns>
        ICompilationDetails Compile();
    }
}
