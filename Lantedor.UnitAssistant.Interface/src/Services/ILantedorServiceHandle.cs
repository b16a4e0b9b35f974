namespace Lantedor.UnitAssistant.Interface.Services
{
    using global::Lantedor.ServiceModel;

    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Handle to a remote service; raises ServiceLost when the connection to it is lost.
    /// </summary>
    public interface ILantedorServiceHandle<TServiceInterface> where TServiceInterface : class
    {
        event EventHandler<ServiceLostEventArgs> ServiceLost;

        string ServiceDomainUri { get; }

        string ServiceUri { get; }

        Guid ServiceHostRoleId { get; }

        /// <summary>
        /// Gets or creates a service.
        /// </summary>
        /// <returns><see cref="TServiceInterface"/>.</returns>
        Task<TServiceInterface> GetOrCreateServiceAsync();

        /// <summary>
        /// Creates the service if does not exists.
        /// </summary>
        Task CreateServiceIfNotExistAsync();

        /// <summary>
        /// Asynchronous disposal, so callers should await this task when they are done with the
        /// handle.
        /// </summary>
        Task DisposeAsync();
    }
}
