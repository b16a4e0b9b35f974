using System.Runtime.Serialization;

namespace TelroTo.Business.Model.SignalR.Web
{
    /// <summary>
    /// Describes the enrollment state of the slave from the master perspective.
    /// </summary>
    [DataContract]
    public enum SlaveEnrollmentState
    {
        /// <summary>
        /// Numbers match the V2 SlaveEnrollmentState, which the master EnrollmentState also
        /// mirrors; change all three together.
        /// </summary>
        [EnumMember]
        None = 0,

        [EnumMember]
        Pending = 1,

        [EnumMember]
        Approved = 2,

        [EnumMember]
        Rejected = 3,
        ApprovedSlave = Approved,
        Enrolled = Approved,
        Enrolling = 6,
        NotEnrolled = None,
        PendingApproval = Pending,
        RejectedSlave = Rejected,
        SearchingForMasterGus = 10,
        Unknown = 11
    }
}
