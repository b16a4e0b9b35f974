namespace TelroTo.Business.Model
{
    /// <summary>Why the master refused to approve, reject or delete a machine's enrolment.</summary>
    public enum MachineEnrollmentErrorType
    {
        MachineOperationNotAllowed = 1,
        EmptyMachineId = 2,
        MachineIdNotFound = 3,
        MachineAlreadyApproved = 4,
        MachineAlreadyRejected = 5,
        MachineRejected = 6,
        MachineNotOnline = 7,
        InvalidMachineCertificate = 8,
        CannotRejectMasterGus = 9
    }
}
