using Lantedor.UnitAssistant.Interface.Command;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model
{
    /// <summary>
    /// Represents the error code returned by the certificate service.
    /// </summary>
    [UarMessageModel]
    public enum CertificateManagementErrorCode
    {
        /// <summary>
        /// No error.
        /// </summary>
        None = 0,

        /// <summary>
        /// Unexpected error.
        /// </summary>
        Unexpected,

        /// <summary>
        /// Unit not found.
        /// </summary>
        UnitNotFound,

        /// <summary>
        /// Invalid credential.
        /// </summary>
        InvalidCredential,

        /// <summary>
        /// Request failed.
        /// </summary>
        RequestFailed,

        /// <summary>
        /// Security failure.
        /// </summary>
        SecurityFailure,

        /// <summary>
        /// Operation canceled.
        /// </summary>
        OperationCanceled,

        /// <summary>
        /// Operation not supported.
        /// </summary>
        OperationNotSupported,

        /// <summary>
        /// Timeout.
        /// </summary>
        Timeout,

        /// <summary>
        /// Certificate not available.
        /// </summary>
        CertificateNotAvailable
    }
}
