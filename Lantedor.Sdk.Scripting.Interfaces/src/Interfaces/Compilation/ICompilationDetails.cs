namespace Lantedor.Sdk.Scripting.Interfaces.Compilation
{
    using System.Collections.Generic;

    /// <summary>
    /// Contains the details of a compilation.
    /// </summary>
    public interface ICompilationDetails
    {
        /// <summary>
        /// Gets the compilation status.
        /// </summary>
        CompilationStatus CompilationStatus { get; }

        /// <summary>
        /// Gets the file path to the dll compiled from the source code.
        /// </summary>
        string CompiledAssemblyFile { get; }

        /// <summary>
        /// Gets additional description that explains a certain <see cref="CompilationStatus"/>
        /// errors.
        /// </summary>
        string ErrorDetails { get; }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        IReadOnlyList<IError> Errors { get; }

        /// <summary>
        /// Gets a list of <see cref="IExecutionParameter"/>
        /// </summary>
        List<IExecutionParameter> ExecutionParameters { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is success.
        /// </summary>
        bool IsSuccess { get; }

        /// <summary>
        /// Gets the macro group.
        /// </summary>
        string MacroGroup { get; }

        /// <summary>
        /// Gets a value indicating whether the script should be started as an administrator.
        /// </summary>
        bool RequestAdminRights { get; }

        /// <summary>
        /// Gets a value indicating whether the script macro should be run as a 64-bit process.
        /// </summary>
        bool Run64Bit { get; }

        /// <summary>
        /// Gets a value indicating whether the macro is a singleton.
        /// </summary>
        bool SingleInstance { get; }

        /// <summary>
        /// Gets the source code.
        /// </summary>
        string SourceCode { get; }
    }
}
