namespace TelroTo.Modules.Download.Business.Models
{
    /// <summary>
    /// The members are in lifecycle order: Wait, then Doing, then Done.
    /// </summary>
    public enum DownloadStatus
    {
        None,
        Wait,
        // Read by the business for a request that is queued and not yet started; the same state as Wait.
        Preparing = Wait,
        Doing,
        Done,
        InProgress = Doing,
        Downloading = Doing,
        Completed = Done,
        Finished = Done
    }
}
