namespace TelroTo.Business.Model
{
    /// <summary>Why the master refused a slave's enrolment request.</summary>
    public enum SlaveEnrollmentValidationErrorType
    {
        MachineIsNotMaster = 1,
        EmptySlaveId = 2,
        EmptySlaveName = 3,
        EmptySlaveCertificate = 4,
        InvalidCertificate = 5,
        SlaveAlreadyEnrolled = 6
    }
}
