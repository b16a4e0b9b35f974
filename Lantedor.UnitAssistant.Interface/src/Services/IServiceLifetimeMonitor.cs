namespace Lantedor.UnitAssistant.Interface.Services
{
    using System;

    /// <summary>
    /// Service responsible for monitoring create and destroy.
    /// Use it to obtain events (<see cref="ServiceCreated"/>, <see cref="ServiceDestroyed"/>) describing the current state of the service.
    /// </summary>
    /// <typeparam name="TService">Service</typeparam>
    public interface IServiceLifetimeMonitor<TService> where TService : class
    {
        /// <summary>
        /// ServiceCreated passes the service handle.
        /// </summary>
        event EventHandler<EventArgs<ILantedorServiceHandle<TService>>> ServiceCreated;

        /// <summary>
        /// ServiceDestroyed passes only the service URI, so observers must match on the URI.
        /// </summary>
        event EventHandler<EventArgs<string>> ServiceDestroyed;
    }
}
