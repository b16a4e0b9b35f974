/*
 * Exception that pairs a message with its cause; the GUS proxy throws it on HTTP 404.
 */
using System;

namespace TelroTo.Modules.Download.Exceptions
{
    public class ResourceNotFoundException : Exception
    {
        public ResourceNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
