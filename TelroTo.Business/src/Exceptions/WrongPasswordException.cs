using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="Exception"/> raised when a password doesn't match an existing user
    /// </summary>
    public class WrongPasswordException : Exception
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="WrongPasswordException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        public WrongPasswordException(string message) : base(message) { }
    }
}
