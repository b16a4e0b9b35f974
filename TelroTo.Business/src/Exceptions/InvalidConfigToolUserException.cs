using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="Exception"/> raised when an attempt is made to use a domain user to authenticate
    /// </summary>
    public class InvalidConfigToolUserException : Exception
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="InvalidConfigToolUserException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        public InvalidConfigToolUserException(string message) : base(message) { }
    }
}
