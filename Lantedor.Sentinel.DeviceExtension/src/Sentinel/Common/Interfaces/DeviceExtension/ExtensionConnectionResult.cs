/*
 * Models a connection outcome as one of two subclasses: Connected, which carries no data, or
 * Error, which carries the exception and flags describing an authentication failure.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.AccessControl.Common;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public abstract class ExtensionConnectionResult
    {
        public class Connected : ExtensionConnectionResult
        {
        }

        public class Error : ExtensionConnectionResult
        {
            public Exception Exception { get; set; }
            public bool IsWrongUsernameOrPassword { get; set; }
            public AuthenticationFailureCertificateException AuthenticationFailureCertificateException { get; set; }

            /// <summary>
            /// Reads Exception.Message directly, so this throws when Exception was never set.
            /// </summary>
            public string ErrorMessage => Exception.Message;
        }
    }
}
