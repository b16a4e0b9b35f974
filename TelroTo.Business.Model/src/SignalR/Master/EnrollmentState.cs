using TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2;

namespace TelroTo.Business.Model.SignalR.Master
{
    /// <summary>
    /// Describes the enrollment state of the slave from the master perspective.
    /// </summary>
    public enum EnrollmentState
    {
        /// <summary>
        /// Each member takes its value from the V2 serialization enum, so both enums stay
        /// numerically identical and can be cast directly.
        /// </summary>
        None = SlaveEnrollmentState.None,
        Pending = SlaveEnrollmentState.Pending,
        Approved = SlaveEnrollmentState.Approved,
        Rejected = SlaveEnrollmentState.Rejected
    }
}
