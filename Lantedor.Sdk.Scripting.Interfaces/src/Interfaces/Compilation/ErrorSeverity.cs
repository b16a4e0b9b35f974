namespace Lantedor.Sdk.Scripting.Interfaces.Compilation
{
    /// <summary>
    /// Severity of the error.
    /// </summary>
    public enum ErrorSeverity
    {
        /// <summary>
        /// Unknown error level
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Hidden error
        /// </summary>
        Hidden,
        /// <summary>
        /// Information on errors
        /// </summary>
        Info,
        /// <summary>
        /// Warning on errors
        /// </summary>
        Warning,
        /// <summary>
        /// Error has been caught.
        /// </summary>
        Error
    }
}
