namespace TelroTo.Modules.Download.Business.Models
{
    /// <summary>
    /// The members are in lifecycle order: Wait, then Doing, then Done.
    /// </summary>
    public enum DownloadStatus
    {
        None,
        Wait,
        Doing,
        Done
    }
}
