namespace Lantedor.UnitAssistant.Interface.Services
{
    using System.Threading.Tasks;

    /// <summary>
    /// Service for monitoring the connectivity of a remote service.
    /// </summary>
    public interface IServiceConnectivityMonitor<TService> where TService : class
    {
        /// <summary>
        /// Starts watching whether the remote service can be reached.
        /// </summary>
        void StartMonitoring();

        /// <summary>
        /// Stops monitoring; callers should await it before they drop the instance.
        /// </summary>
        Task DisposeAsync();
    }
}
