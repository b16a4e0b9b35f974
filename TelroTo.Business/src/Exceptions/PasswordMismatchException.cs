using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="Exception"/> raised when a password and confirm password are different
    /// </summary>
    public class PasswordMismatchException : Exception
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="PasswordMismatchException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        public PasswordMismatchException(string message) : base(message) { }
    }
}
