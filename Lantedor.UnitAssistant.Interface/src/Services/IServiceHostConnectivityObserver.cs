namespace Lantedor.UnitAssistant.Interface.Services
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Taps into connectivity state changes for an entity.
    /// </summary>
    public interface IServiceHostConnectivityObserver
    {
        /// <summary>
        /// The host id and service type together name which service connected.
        /// </summary>
        Task OnServiceConnectedAsync(Guid serviceHostId, Type serviceType, CancellationToken ct);

        /// <summary>
        /// Called with the same host id and service type when that service disconnects.
        /// </summary>
        Task OnServiceDisconnectedAsync(Guid serviceHostId, Type serviceType, CancellationToken ct);

        /// <summary>
        /// Alerts observer that it should stop monitoring service connectivity and dispose any ressource still in use.
        /// </summary>
        Task OnServiceStopMonitoringAsync(Guid serviceHostId, Type serviceType, CancellationToken ct);
    }
}
