using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="Exception"/> raised when the Security Center directory is unreachable
    /// </summary>
    public class ScDirectoryUnreachableException : Exception
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="ScDirectoryUnreachableException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        public ScDirectoryUnreachableException(string message) : base(message) { }
    }
}
