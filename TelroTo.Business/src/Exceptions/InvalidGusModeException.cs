using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="Exception"/> raised when a product needs to be installed/updated
    /// </summary>
    public class InvalidGusModeException : Exception
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="InvalidGusModeException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        public InvalidGusModeException(string message) : base(message) { }
    }
}
