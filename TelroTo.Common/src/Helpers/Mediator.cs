/*
 * Routes a request to its handler by looking the handler up in a Unity container at run time.
 * SendAsync closes IRequestHandler<,> over the request's runtime type and the response type.
 * ResolveHandler scans every registration made against the open interface and returns the first
 * resolved instance that implements that closed type. HandleAsync is then called through
 * reflection, and ResolveRegistration decides how each registration is built and reuses the
 * instance its lifetime manager holds.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using Unity;
using Unity.Lifetime;

namespace TelroTo.Common.Helpers
{
    public class Mediator : IMediator
    {
        private readonly IUnityContainer _container;
        private readonly ILoggerHelper _logger;

        public Mediator(IUnityContainer container)
        {
            _container = container;
            // The logger factory must already be registered in the container when the mediator is
            // created, because it is resolved here.
            ILogHelperFactory loggerFactory = _container.Resolve<ILogHelperFactory>();
            _logger = loggerFactory.CreateLoggerHelper("Mediator");
        }

        public async Task<TResponse> SendAsync<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var requestType = request.GetType();

            var requestHandlerType = typeof(IRequestHandler<,>);
            // The runtime type is used, so for a Ping instance passed as IRequest<string> the
            // lookup is for IRequestHandler<Ping, string>.
            var genericHandlerType = requestHandlerType.MakeGenericType(requestType, typeof(TResponse));

            var handler = ResolveHandler(requestHandlerType, genericHandlerType);
            if (handler == null)
            {
                throw new InvalidOperationException("No request handler is registered for " + request.GetType().Name);
            }

            var method = genericHandlerType.GetMethod("HandleAsync");
            try
            {
                // HandleAsync is found by name on the closed interface and its task is awaited, so
                // an exception stored in a faulted task comes straight out of the await.
                return await ((Task<TResponse>)(method.Invoke(handler, new object[] { request, cancellationToken }))).ConfigureAwait(false);
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps only exceptions thrown before the handler returns its task.
                // This line rethrows the handler's own exception with its original stack trace,
                // and the throw below is never reached.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private object ResolveHandler(Type requestHandlerType, Type genericHandlerType)
        {
            foreach (var service in _container.Registrations)
            {
                // Only registrations made against the open IRequestHandler<,> itself are
                // considered; registrations against a closed interface are skipped.
                if (service.RegisteredType != requestHandlerType)
                {
                    continue;
                }

                object handler = null;
                try
                {
                    handler = ResolveRegistration(service, genericHandlerType);
                }
                catch (Exception ex)
                {
                    // A registration that cannot be built is logged and skipped, so the scan goes
                    // on to the next one.
                    _logger.TraceWarning(ex, "An error occured while resolving request handler (Type=" + service.MappedToType.Name + ", Name=" + service.Name + ")");
                    continue;
                }

                Type type = handler.GetType();
                // A non-generic handler registered against the open interface is built whatever
                // the request is, so this check rejects handlers for other request types.
                if (genericHandlerType.IsAssignableFrom(type))
                {
                    return handler;
                }
            }

            return null;
        }

        /// <summary>
        /// Unity 5 closes an open-generic registration only when its mapped type is open generic
        /// too. A handler class registered against the open interface is built from its own type
        /// and kept by the registration's lifetime manager, as Unity 4 kept it.
        /// </summary>
        private object ResolveRegistration(IContainerRegistration service, Type genericHandlerType)
        {
            if (service.MappedToType.IsGenericTypeDefinition)
            {
                return _container.Resolve(genericHandlerType, service.Name);
            }

            var lifetime = service.LifetimeManager;
            if (lifetime == null)
            {
                return _container.Resolve(service.MappedToType, service.Name);
            }

            // A synchronized lifetime manager holds its lock from a GetValue without value until
            // SetValue or Recover.
            var handler = lifetime.GetValue();
            // An instance cached by the lifetime manager from an earlier scan is reused instead of
            // building a new one.
            if (handler != LifetimeManager.NoValue)
            {
                return handler;
            }

            // If building fails, Recover releases a synchronized manager's lock before the
            // exception goes on to ResolveHandler, which logs it and continues with the next
            // registration.
            try
            {
                handler = _container.Resolve(service.MappedToType, service.Name);
                lifetime.SetValue(handler);
                return handler;
            }
            catch
            {
                (lifetime as SynchronizedLifetimeManager)?.Recover();
                throw;
            }
        }
    }
}
