namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// Gathers the online log entries of the update service and its modules and sends them to the online
    /// report service, as the directory's collection policy allows.
    /// </summary>
    public interface IOnlineLoggerService : IService
    {
        void SubmitLogs();
    }
}
