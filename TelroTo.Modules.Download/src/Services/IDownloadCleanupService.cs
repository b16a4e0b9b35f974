namespace TelroTo.Modules.Download.Services
{
    /// <summary>
    /// Background service that, on its timers, removes expired download requests and the cached
    /// or temporary gpack files nothing refers to any more.
    /// </summary>
    public interface IDownloadCleanupService : IService
    {
    }
}
