using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="Exception"/> raised when the Master has already been set
    /// </summary>
    public class AlreadyInitializedException : Exception
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="AlreadyInitializedException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        public AlreadyInitializedException(string message) : base(message) { }
    }
}
