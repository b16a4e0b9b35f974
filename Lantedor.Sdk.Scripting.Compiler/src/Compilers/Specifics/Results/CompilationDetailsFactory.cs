using System.Collections.Generic;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Domain;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results.Errors;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results
{
    static class CompilationDetailsFactory
    {
        /// <summary>
        /// Create a compilation result that was successful.
        /// </summary>
        /// <param name="sourceCode">Source code that compiled successfully.</param>
        /// <param name="errors">Warnings raised during compilation.</param>
        /// <param name="pathToAssembly">Compilation result.</param>
        /// <param name="domainDetails">Domain Compiler result information</param>
        /// <returns>An instance to <see cref="CompilationDetails"/>.</returns>
        public static CompilationDetails Create(string sourceCode,
            List<IError> errors,
            string pathToAssembly,
            IDomainDetails domainDetails)
        {
            // The error list here normally holds only warnings, so the status is Success even when
            // the list is not empty.
            return CreatePrivate(CompilationStatus.Success, sourceCode, errors, pathToAssembly, domainDetails, null);
        }

        /// <summary>
        /// Create a compilation result that failed.
        /// </summary>
        /// <param name="sourceCode">Source code that failed to compile or load.</param>
        /// <param name="errors">Errors encountered during compilation or initialization.</param>
        /// <param name="details">Details about compilation or macro instance initialization failure.</param>
        /// <returns>An instance to <see cref="CompilationDetails"/>.</returns>
        public static CompilationDetails CreateDetailedError(string sourceCode, List<IError> errors, string details)
        {
            // No assembly path or domain details are passed, so every execution option in the
            // result takes its default.
            return CreatePrivate(CompilationStatus.FailedDetailed, sourceCode, errors, null, null, details);
        }

        /// <summary>
        /// Create a compilation result where a macro instance failed to load.
        /// </summary>
        /// <param name="sourceCode">Source code that failed to compile or load.</param>
        /// <param name="errorMessage">Details why the compilation process failed.</param>        
        /// <returns>An instance to <see cref="CompilationDetails"/>.</returns>
        public static CompilationDetails CreateError(string sourceCode, string errorMessage)
        {
            return CreateError(sourceCode, ErrorFactory.CreateError(errorMessage));
        }

        /// <summary>
        /// Create a compilation result where a macro instance failed to load.
        /// </summary>
        /// <param name="sourceCode">Source code that failed to compile or load.</param>
        /// <param name="error">Details about the encountered error during compilation.</param>        
        /// <returns>An instance to <see cref="CompilationDetails"/>.</returns>
        public static CompilationDetails CreateError(string sourceCode, IError error)
        {
            return CreateError(sourceCode, new List<IError> { error });
        }

        /// <summary>
        /// Create a compilation result that failed.
        /// </summary>
        /// <param name="sourceCode">Source code that failed to compile or load.</param>
        /// <param name="errors">Errors encountered during compilation or initialization.</param>
        /// <returns>An instance to <see cref="CompilationDetails"/>.</returns>
        public static CompilationDetails CreateError(string sourceCode, List<IError> errors)
        {
            // A null details string still gives FailedDetailed status; CreateError differs from
            // CreateDetailedError only by leaving ErrorDetails empty.
            return CreateDetailedError(sourceCode, errors, null);
        }



        static CompilationDetails CreatePrivate(
            CompilationStatus compilationStatus,
            string sourceCode,
            List<IError> errors,
            string pathToAssembly,
            IDomainDetails domainDetails,
            string details)
        {
            return new CompilationDetails(compilationStatus, sourceCode, errors, pathToAssembly, domainDetails, details);
        }
    }
}
