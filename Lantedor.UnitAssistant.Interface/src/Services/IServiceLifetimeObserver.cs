namespace Lantedor.UnitAssistant.Interface.Services
{
    /// <summary>
    /// Tap into service lifetime notification.
    /// </summary>
    /// <typeparam name="TService"></typeparam>
    public interface IServiceLifetimeObserver<TService>
        where TService : class
    {
        /// <summary>
        /// Called when a service is created.
        /// </summary>
        /// <param name="serviceHandle"></param>
        void OnServiceCreated(ILantedorServiceHandle<TService> serviceHandle);

        /// <summary>
        /// Called when a service is destroyed.
        /// </summary>
        /// <param name="serviceUri"></param>
        void OnServiceDestroyed(string serviceUri);
    }
}
