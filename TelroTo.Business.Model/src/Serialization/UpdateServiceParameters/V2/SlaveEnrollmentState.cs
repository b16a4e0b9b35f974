namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    /// <summary>
    /// Describes the enrollment state of the slave.
    /// </summary>
    public enum SlaveEnrollmentState
    {
        /// <summary>
        /// These numbers are the source for the master EnrollmentState values, so changing one
        /// changes that enum too.
        /// </summary>
        None = 0,
        Pending = 1,
        Approved = 2,
        Rejected = 3
    }
}
