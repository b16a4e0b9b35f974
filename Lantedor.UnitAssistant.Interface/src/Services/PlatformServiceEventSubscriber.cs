/*
 * Fulfils IServiceEventSubscriber by forwarding the given callback to the static
 * ServiceProxy.SubscribeEventAsync and returning that call's task unchanged.
 */
using System.Threading.Tasks;
using Lantedor.ServiceModel;
using Lantedor.UnitAssistant.Interface.Common;

namespace Lantedor.UnitAssistant.Interface.Services
{
    /// <summary>
    /// Default Implementation of <see cref="IServiceEventSubscriber"/>
    /// </summary>
    public class PlatformServiceEventSubscriber : IServiceEventSubscriber
    {
        /// <summary>
        /// <see cref="Lantedor.ServiceModel.ServiceProxy.SubscribeEventAsync"/>
        /// </summary>
        public Task SubscribeEventAsync(System.Action eventSubscriber)
        {
            return ServiceProxy.SubscribeEventAsync(eventSubscriber);
        }
    }
}
