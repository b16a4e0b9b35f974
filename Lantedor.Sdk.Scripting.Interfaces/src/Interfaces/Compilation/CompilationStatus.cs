namespace Lantedor.Sdk.Scripting.Interfaces.Compilation
{
    /// <summary>
    /// Compilation status.
    /// </summary>
    public enum CompilationStatus
    {
        /// <summary>
        /// Script has not been compiled.
        /// </summary>
        None,

        /// <summary>
        /// Script was compiled successfully.
        /// </summary>
        Valid,

        /// <summary>
        /// Macro base class was not found.
        /// </summary>
        NoMacro,

        /// <summary>
        /// More than one classe deriving the Macro base class was found.
        /// </summary>
        MultipleMacros,

        /// <summary>
        /// Failed to load the compiled assembly file that contains the Macro base class.
        /// </summary>
        CannotLoadMacro,

        /// <summary>
        /// Failed to load the dependencies.
        /// </summary>
        CannotLoadSdk,

        /// <summary>
        /// Failed to locate the Macro class in
        /// <seealso cref="ICompilationDetails.CompiledAssemblyFile" />.
        /// </summary>
        CannotLocateMacro,

        /// <summary>
        /// Failed to locate Macro base class implementation in the Roslyn with_dependencies folder.
        /// </summary>
        CannotLocateBaseClass,

        /// <summary>
        /// Compilation had errors.
        /// </summary>
        HasErrors,

        /// <summary>
        /// An internal error occurred during compilation.
        /// </summary>
        Unknown,

        /// <summary>
        /// The name the compiler gives <see cref="Valid"/>.
        /// </summary>
        Success = Valid,

        /// <summary>
        /// The name the compiler gives <see cref="NoMacro"/>.
        /// </summary>
        NoMacroFound = NoMacro,

        /// <summary>
        /// The name the compiler gives <see cref="MultipleMacros"/>.
        /// </summary>
        MultipleMacroFound = MultipleMacros,

        /// <summary>
        /// The name the compiler gives <see cref="HasErrors"/>: compilation or inspection failed, see the errors and
        /// <see cref="ICompilationDetails.ErrorDetails"/>.
        /// </summary>
        FailedDetailed = HasErrors,

        /// <summary>
        /// The macro is of a kind the host can't run (an async Execute method).
        /// </summary>
        UnsupportedMacro = Unknown + 1,

        /// <summary>
        /// An exception was thrown while the compiled macro was inspected.
        /// </summary>
        UnhandledException
    }
}
