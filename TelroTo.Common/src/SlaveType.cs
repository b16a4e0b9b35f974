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
        OfflineWorkstation,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        Miscellaneous,
        Server
    }
}
