namespace Lantedor.UnitAssistant.Interface.Services
{
    using System;
    using System.Threading.Tasks;

    public interface IServiceEventSubscriber
    {
        /// <summary>
        /// Runs the given action that subscribes to a service event.
        /// </summary>
        Task SubscribeEventAsync(Action eventSubscriber);
    }
}
