/*
 * Verifies that Mediator resolves a handler for each request type from a Unity container and
 * passes results and exceptions back to the caller. CreateMediator registers PingHandler and
 * ResetHandler by name against the open IRequestHandler<,> interface, so the mediator has to find
 * them by closing that interface over the request and response types. ResetHandler derives from
 * RequestHandler<Reset> and records the instance it ran on, letting a test see which instance
 * served each request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace TelroTo.Common.Tests
{
    public class Ping : IRequest<string>
    {
        public string Text { get; set; }
    }

    public class Reset : IRequest
    {
    }

    public class Unhandled : IRequest<int>
    {
    }

    /// <summary>
    /// Throws when Text is null so a test can watch the exception come out of SendAsync unchanged.
    /// </summary>
    public class PingHandler : IRequestHandler<Ping, string>
    {
        public Task<string> HandleAsync(Ping request, CancellationToken cancellationToken = default)
        {
            if (request.Text == null)
                throw new ArgumentException("no text");
            return Task.FromResult("pong " + request.Text);
        }
    }

    public class ResetHandler : RequestHandler<Reset>
    {
        /// <summary>
        /// Static so the test can reach the instance the container used without resolving it; every
        /// handled Reset overwrites it.
        /// </summary>
        public static ResetHandler Last { get; private set; }

        public int Count { get; private set; }

        protected override void Handle(Reset request)
        {
            Count++;
            Last = this;
        }
    }

    public class MediatorTests
    {
        private static (Mediator, IUnityContainer) CreateMediator()
        {
            IUnityContainer container = new UnityContainer();
            container.RegisterType<ILogHelperFactory, LogHelperFactory>(new ContainerControlledLifetimeManager());
            // As the service registers its handlers: against the open handler interface, by name.
            container.RegisterType(typeof(IRequestHandler<,>), typeof(PingHandler), nameof(PingHandler), new ContainerControlledLifetimeManager());
            container.RegisterType(typeof(IRequestHandler<,>), typeof(ResetHandler), nameof(ResetHandler), new ContainerControlledLifetimeManager());
            return (new Mediator(container), container);
        }

        [Fact]
        public async Task SendAsync_reaches_the_handler_of_the_request_type()
        {
            var (mediator, _) = CreateMediator();

            Assert.Equal("pong a", await mediator.SendAsync(new Ping { Text = "a" }));

            // The handler is registered with a container-controlled lifetime: both requests reach one instance.
            await mediator.SendAsync(new Reset());
            await mediator.SendAsync(new Reset());
            // Count reaches 2 only if both requests reached the same instance; with a fresh
            // instance per request it would stay at 1.
            Assert.Equal(2, ResetHandler.Last.Count);
        }

        [Fact]
        public async Task SendAsync_rethrows_the_handler_exception_and_refuses_unhandled_requests()
        {
            var (mediator, _) = CreateMediator();

            await Assert.ThrowsAsync<ArgumentException>(() => mediator.SendAsync(new Ping()));
            // Unhandled has no registered handler, and SendAsync must report that as
            // InvalidOperationException.
            await Assert.ThrowsAsync<InvalidOperationException>(() => mediator.SendAsync(new Unhandled()));
        }
    }
}
