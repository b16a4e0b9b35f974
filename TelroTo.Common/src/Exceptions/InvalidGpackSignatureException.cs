/*
 * Exception type that only carries a message and adds no data of its own.
 */
using System;

namespace TelroTo.Common.Exceptions
{
    public class InvalidGpackSignatureException : Exception
    {
        public InvalidGpackSignatureException(string message) : base(message)
        {
        }
    }
}
