using System;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model
{
    /// <summary>
    /// Represents exceptions thrown by the certificate service.
    /// </summary>
    public class CertificateManagementException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateManagementException"/> class.
        /// </summary>
        /// <param name="errorCode">Error code returned by the certificate service.</param>
        public CertificateManagementException(CertificateManagementErrorCode errorCode) : base()
        {
            // The base message stays the framework default; only the code is set.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateManagementException"/> class.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="errorCode">Error code returned by the certificate service.</param>
        public CertificateManagementException(string message, CertificateManagementErrorCode errorCode) : base(message)
        {
            // Every constructor requires the code, so ErrorCode is always set, although None is
            // still accepted.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateManagementException"/> class.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Inner exception.</param>
        /// <param name="errorCode">Error code returned by the certificate service.</param>
        public CertificateManagementException(string message, Exception innerException, CertificateManagementErrorCode errorCode) : base(message, innerException)
        {
            // The inner exception keeps the original failure while ErrorCode carries the
            // classification.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        public CertificateManagementErrorCode ErrorCode { get; }
    }
}
