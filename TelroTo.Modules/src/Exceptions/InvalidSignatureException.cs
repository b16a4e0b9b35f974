/*
 * Exception for an invalid signature, carrying only a message passed to Exception.
 */
using System;

namespace TelroTo.Modules.Exceptions
{
    /// <summary>
    /// Invalid signature exception.
    /// </summary>
    public class InvalidSignatureException : Exception
    {
        public InvalidSignatureException(string message) : base(message)
        {
        }
    }
}
