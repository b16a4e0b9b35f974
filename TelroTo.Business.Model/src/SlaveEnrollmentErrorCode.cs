namespace TelroTo.Business.Model
{
    /// <summary>
    /// Represents a more explicit error than the provided enrollment status.
    /// </summary>
    public enum SlaveEnrollmentErrorCode
    {
        /// <summary>
        /// None means no error; each other value names the failed enrolment check.
        /// </summary>
        None,
        EmptyMachineId,
        EmptyName,
        EmptyClientCertificate,
        InvalidClientCertificate,
        MachineAlreadyEnrolled,
        MachineNotMaster,
        MachineNotFound,
        MachineNotConnected,
        MachineRejected,
        MachineIsMaster,
        MachineAlreadyRejected
    }
}
