using System.Collections.Generic;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Wrappers.CSharpCompilation
{
    /// <summary>
    /// Compilation results from <see cref="CSharpCompilationWrapper"/>.
    /// </summary>
    interface ICSharpCompilationResult
    {
        #region Properties

        /// <summary>
        /// Gets the errors.
        /// </summary>
        List<IError> Errors { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is success.
        /// </summary>
        bool Success { get; }

        #endregion
    }
}
