/*
 * Exception for persistence failures, deriving from UnitAssistantException; each constructor
 * passes its optional message and inner exception to the base.
 */
using System;
using Lantedor.UnitAssistant.Interface.Exceptions;

namespace Lantedor.UnitAssistant.Interface.Persistence
{
    public class PersistenceException : UnitAssistantException
    {
        public PersistenceException()
        {
        }

        public PersistenceException(string message) : base(message)
        {
        }

        public PersistenceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
