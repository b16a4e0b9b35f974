namespace TelroTo.Business.Model
{
    /// <summary>Which part of a configuration change failed; the key of the errors a configuration save returns.</summary>
    public enum TypeChange
    {
        GusPassword = 1,
        DownloadSettings = 2,
        LogsSettings = 3,
        DisableUpdateTasks = 4,
        Disabled = 5,
        MasterList = 6,
        RemoteAccess = 7
    }
}
