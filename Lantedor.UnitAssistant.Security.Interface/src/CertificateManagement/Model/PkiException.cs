using System;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model
{
    /// <summary>
    /// Represents the CA chain retrieval failure.
    /// </summary>
    public class PkiException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PkiException"/> class.
        /// </summary>
        public PkiException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PkiException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public PkiException(string message) : base(message)
        {
        }
    }
}
