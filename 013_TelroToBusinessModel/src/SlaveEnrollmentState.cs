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
        ApprovedSlave,
        Enrolled,
        Enrolling,
        NotEnrolled,
        PendingApproval,
        RejectedSlave,
        SearchingForMasterGus,
        Unknown,
        Refused
    }
}
