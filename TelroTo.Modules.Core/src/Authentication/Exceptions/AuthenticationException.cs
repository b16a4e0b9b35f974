using System;
using TelroTo.Modules.Core.Models;

namespace TelroTo.Modules.Core.Authentication.Exceptions
{
    /// <summary>
    /// An authentication was refused; the code says why.
    /// </summary>
    public class AuthenticationException : Exception
    {
        public AuthenticationException(AuthenticationErrorCode authenticationErrorCode, string message, Exception innerException = null)
            : base(message, innerException)
        {
            AuthenticationErrorCode = authenticationErrorCode;
        }

        public AuthenticationErrorCode AuthenticationErrorCode { get; }
    }
}
