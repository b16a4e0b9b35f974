namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// The status of the request when checking the progress' status.
    /// </summary>
    public enum UpdateRequestStatus
    {
        /// <summary>
        /// The update operation is not started.
        /// </summary>
        None = 0,

        /// <summary>
        /// The update operation is not started.
        /// </summary>
        Wait = 1,

        /// <summary>
        /// The update operation is doing.
        /// </summary>
        Doing = 2,

        /// <summary>
        /// The update operation is done.
        /// </summary>
        Done = 3,

        /// <summary>
        /// Failed and Cancelled have no counterpart in UpdateStatus, which stops at Done. A mapping
        /// between the two enums must handle values 4 and 5 separately.
        /// </summary>
        Failed = 4,

        Cancelled = 5,
        Approved = 6,
        Installed = 7,
        InProgress = Doing,
        Downloading = 9,
        Downloaded = 10
    }
}
