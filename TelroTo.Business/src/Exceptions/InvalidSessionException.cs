using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="Exception"/> raised when an action is invoked
    /// without session being set first
    /// </summary>
    public class InvalidSessionException : Exception
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="InvalidSessionException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        public InvalidSessionException(string message) : base(message) { }
    }
}
