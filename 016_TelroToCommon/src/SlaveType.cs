namespace TelroTo.Common
{
    public enum SlaveType
    {
        /// <summary>
        /// Unknown is the default.
        /// </summary>
        Unknown,
        OnlineServer,
        OfflineServer,
        OnlineWorkstation,
        OfflineWorkstation
    }
}
