namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// The state of activation of an update operation.
    /// </summary>
    public enum UpdateStatus
    {
        /// <summary>
        /// None is the zero default. Keep Wait, Doing, Done in this order so their values stay 1, 2
        /// and 3 like the Web copy.
        /// </summary>
        None,

        /// <summary>
        /// The update operation is not started.
        /// </summary>
        Wait,

        /// <summary>
        /// The update operation started and completion has not being reached yet.
        /// </summary>
        Doing,

        /// <summary>
        /// The operation has been completed and concluded.
        /// </summary>
        Done,
        Completed,
        InProgress,
        Preparing
    }
}
