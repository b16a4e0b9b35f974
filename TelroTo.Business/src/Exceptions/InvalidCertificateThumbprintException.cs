using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Custom implementation of <see cref="Exception"/> raised when certificate thumbprint is invalid
    /// </summary>
    public class InvalidCertificateThumbprintException : Exception
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="InvalidCertificateThumbprintException" />
        /// </summary>
        /// <param name="message">Message describing the reason of the exception</param>
        public InvalidCertificateThumbprintException(string message) : base(message) { }
    }
}
