namespace TelroTo.Business.Model
{
    /// <summary>Why the master refused a slave's new certificate.</summary>
    public enum SlaveCertificateUpdateValidationErrorType
    {
        MachineIsNotMaster = 1,
        SlaveRejected = 2,
        InvalidCertificate = 3
    }
}
