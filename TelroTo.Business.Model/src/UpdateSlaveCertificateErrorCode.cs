namespace TelroTo.Business.Model
{
    /// <summary>
    /// Represents a more explicit error than the provided slave certificate update status.
    /// </summary>
    public enum UpdateSlaveCertificateErrorCode
    {
        /// <summary>
        /// None means the certificate update succeeded.
        /// </summary>
        None,
        MachineNotMaster,
        SlaveRejected,
        InvalidClientCertificate
    }
}
