// Stand-in for the host platform's service proxy helpers: keeps the "service lost" handlers of each proxy and
// calls them when the proxy's service is reported lost.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Lantedor.ServiceModel
{
    public static class ServiceProxy
    {
        private static readonly ConditionalWeakTable<object, Handlers> s_handlers = new ConditionalWeakTable<object, Handlers>();

        private class Handlers
        {
            public EventHandler<ServiceLostEventArgs> ServiceLost;
        }

        public static Task SubscribeServiceLostAsync<T>(T serviceProxy, EventHandler<ServiceLostEventArgs> handler)
        {
            var handlers = s_handlers.GetOrCreateValue(serviceProxy);
            lock (handlers) handlers.ServiceLost += handler;
            return Task.CompletedTask;
        }

        public static void SubscribeServiceLost<T>(T serviceProxy, EventHandler<ServiceLostEventArgs> handler)
            => SubscribeServiceLostAsync(serviceProxy, handler);

        public static void UnsubscribeServiceLost<T>(T serviceProxy, EventHandler<ServiceLostEventArgs> handler)
        {
            if (s_handlers.TryGetValue(serviceProxy, out var handlers))
                lock (handlers) handlers.ServiceLost -= handler;
        }

        /// <summary>
        /// Runs <paramref name="eventSubscriber"/>, which adds handlers to events of service proxies; the services here
        /// are in-process, so the handlers are live as soon as it returned.
        /// </summary>
        public static Task SubscribeEventAsync(Action eventSubscriber)
        {
            eventSubscriber();
            return Task.CompletedTask;
        }

        /// <summary>Tells the subscribers of <paramref name="serviceProxy"/> that its service went away.</summary>
        public static void RaiseServiceLost<T>(T serviceProxy, string reason)
        {
            if (s_handlers.TryGetValue(serviceProxy, out var handlers))
                handlers.ServiceLost?.Invoke(serviceProxy, new ServiceLostEventArgs(reason));
        }
    }
}
