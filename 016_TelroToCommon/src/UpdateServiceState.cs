namespace TelroTo.Common
{
    public enum UpdateServiceState
    {
        /// <summary>
        /// Unknown is the default.
        /// </summary>
        Unknown = 0,
        Idle = 1,
        Installing = 2,
        Downloading = 3,
        Processing = 4,
        Locked = 5,
    }
}
