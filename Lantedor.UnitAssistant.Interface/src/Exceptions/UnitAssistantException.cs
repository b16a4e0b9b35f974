/*
 * Base exception for unit assistant errors, with the three standard constructors forwarding the
 * message and inner exception.
 */
using System;

namespace Lantedor.UnitAssistant.Interface.Exceptions
{
    public class UnitAssistantException : Exception
    {
        public UnitAssistantException()
        {
        }

        public UnitAssistantException(string message) : base(message)
        {
        }

        public UnitAssistantException(string message, Exception innerException) : base(message,
            innerException)
        {
        }
    }
}
