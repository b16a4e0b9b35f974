namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Wrappers.CSharpCompilation
{
    using System.Collections.Generic;
    using Lantedor.Sdk.Scripting.Interfaces.Compilation;

    /// <summary>
    /// This type is used to wrap an Emit Result from the compilation of syntax trees.
    /// </summary>
    internal class CSharpCompilationResult : ICSharpCompilationResult
    {
        /// <summary>
        /// The list is shared, not copied; callers append inspection errors to it.
        /// </summary>
        public List<IError> Errors { get; }

        public bool Success { get; }

        public CSharpCompilationResult(bool success, List<IError> errors)
        {
            Success = success;
            Errors = errors;
        }
    }
}
