/*
 * Declares an exception that wraps an underlying exception with a descriptive message.
 */
using System;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateInstaller
{
    public class CertificateStoreException : Exception
    {
        /// <summary>
        /// The only constructor; the inner exception is passed on as InnerException.
        /// </summary>
        public CertificateStoreException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
