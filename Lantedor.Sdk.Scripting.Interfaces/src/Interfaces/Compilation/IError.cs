namespace Lantedor.Sdk.Scripting.Interfaces.Compilation
{
    /// <summary>
    /// Represents an exception that was thrown during the compilation.
    /// </summary>
    public interface IError
    {
        /// <summary>
        /// Gets the compilation error column.
        /// </summary>
        int Column { get; }

        /// <summary>
        /// Gets the compilation error identifier.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the compilation error line.
        /// </summary>
        int Line { get; }

        /// <summary>
        /// Gets the compilation error message.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Gets the compilation error severity.
        /// </summary>
        ErrorSeverity Severity { get; }

        /// <summary>
        /// Writes the message as a string.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        string ToString();
    }
}
