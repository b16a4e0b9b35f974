// Stand-in for the host platform's exception for a unit certificate that failed authentication.
using System;

namespace Lantedor.AccessControl.Common
{
    public class AuthenticationFailureCertificateException : Exception
    {
        public AuthenticationFailureCertificateException(string message) : base(message) { }
    }
}
