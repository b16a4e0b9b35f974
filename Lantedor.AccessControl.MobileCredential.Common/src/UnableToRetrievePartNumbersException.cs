/*
 * Exception type that adds no members and can only be built with a message.
 */
using System;

namespace Lantedor.AccessControl.MobileCredential.Common
{
    public class UnableToRetrievePartNumbersException : Exception
    {
        public UnableToRetrievePartNumbersException(String message) : base(message) { }
    }
}
