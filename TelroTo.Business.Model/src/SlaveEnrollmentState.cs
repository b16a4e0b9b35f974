namespace TelroTo.Business.Model
{
    /// <summary>
    /// The enrolment life cycle of a machine; None means not enrolled yet.
    /// </summary>
    public enum SlaveEnrollmentState
    {
        None,
        Pending,
        Approved,
        Rejected,
        // The slave's names of the same states: the master answers an enrolment with Pending or
        // Approved, the slave keeps it and reads it back as PendingApproval or ApprovedSlave.
        ApprovedSlave = Approved,
        Enrolled = Approved,
        Enrolling = 6,
        NotEnrolled = None,
        PendingApproval = Pending,
        RejectedSlave = Rejected,
        SearchingForMasterGus = 10,
        Unknown,
        Refused
    }
}
