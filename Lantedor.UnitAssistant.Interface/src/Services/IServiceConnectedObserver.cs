namespace Lantedor.UnitAssistant.Interface.Services
{
    using System.Threading.Tasks;

    /// <summary>
    /// Interface used for dynamic service instanciation. Exemple usage: <see cref="ILantedorServiceHandle{TServiceInterface}"/>.
    /// </summary>
    /// <typeparam name="TService"></typeparam>
    public interface IServiceConnectedObserver<TService>
        where TService : class
    {
        /// <summary>
        /// Called with the handle once the service is connected.
        /// </summary>
        Task OnServiceConnectedAsync(ILantedorServiceHandle<TService> serviceHandle);
    }
}
