namespace TelroTo.Business.Model.SignalR.Legacy
{
    /// <summary>
    /// Describes what state the service is in.
    /// </summary>
    public enum UpdateServiceState
    {
        /// <summary>
        /// Unknown is the zero default, so an unset or unrecognized field reads as Unknown rather
        /// than Idle.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Service is idle.
        /// </summary>
        Idle = 1,

        /// <summary>
        /// Service is installing updates.
        /// </summary>
        Installing = 2,

        /// <summary>
        /// Service is downloading updates.
        /// </summary>
        Downloading = 3,

        /// <summary>
        /// Service is processing requests.
        /// </summary>
        Processing = 4,

        /// <summary>
        /// Services is locked from a database trouble.
        /// </summary>
        Locked = 5,
    }
}
