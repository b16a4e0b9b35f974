/*
 * Exercises module and service lifecycles (initialize, load, unload, dispose, faulted), message
 * delivery through the shared Publisher, and UnityDependencyResolver registrations. Each test
 * builds its own container that mirrors the composition root. ReportService.FailOnLoad is static
 * state read when the report service loads, so the test that sets it restores it afterwards.
 */
using System;
using System.Linq;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Logging;
using TelroTo.Modules.DependencyResolver;
using TelroTo.Modules.EventHandlers;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace TelroTo.Modules.Tests
{
    /// <summary>
    /// Keeps this class from running in parallel with other classes in the ReportService
    /// collection, which matters because of the static FailOnLoad flag.
    /// </summary>
    [Collection("ReportService")]
    public class ModuleTests
    {
        private static IUnityContainer CreateContainer()
        {
            // What the service's composition root registers before the modules.
            IUnityContainer container = new UnityContainer();
            // Container-controlled lifetime makes the log factory and publisher singletons, so the
            // services and the test resolve the same Publisher instance.
            container.RegisterType<ILogHelperFactory, LogHelperFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPublisher, Publisher>(new ContainerControlledLifetimeManager());
            // The resolver wraps this same container, so whatever modules register through it can
            // later be resolved from the container, as the tests do with IReportService.
            container.RegisterInstance<IDependencyResolver>(new UnityDependencyResolver(container));
            return container;
        }

        [Fact]
        public void Module_drives_its_services_and_they_exchange_messages()
        {
            ReportService.FailOnLoad = false;
            var container = CreateContainer();
            var module = new SampleModule(container.Resolve<ILogHelperFactory>(), container.Resolve<IDependencyResolver>());

            module.Initialize();
            module.Load();
            var report = container.Resolve<IReportService>();
            var upload = container.Resolve<IUploadService>();
            // Publishing from the report service is expected to reach the upload service's
            // Received list through the shared publisher.
            report.Publish("inventory");

            Assert.Equal(ModuleState.Loaded, module.State);
            Assert.Equal(ServiceState.Loaded, report.State);
            Assert.Equal(new[] { "inventory" }, upload.Received);

            module.Dispose();
            // After disposal the upload service should no longer receive messages, so Received
            // still holds only "inventory".
            report.Publish("after unload");

            Assert.Equal(new[] { "initialize", "load", "unload", "dispose" }, module.Steps);
            Assert.Equal(ModuleState.Unloaded, module.State);
            Assert.True(module.IsDisposed && upload.IsDisposed);
            Assert.Equal(new[] { "inventory" }, upload.Received);
            // A clean run records only Information entries.
            Assert.All(module.DiagnosticEntries, e => Assert.Equal(DiagnosticType.Information, e.Type));
        }

        [Fact]
        public void A_service_failing_to_load_faults_it_and_its_module()
        {
            // Makes ReportService throw during Load; the finally block clears the flag so later
            // tests load normally.
            ReportService.FailOnLoad = true;
            try
            {
                var container = CreateContainer();
                var module = new SampleModule(container.Resolve<ILogHelperFactory>(), container.Resolve<IDependencyResolver>());
                module.Initialize();

                module.Load();

                var report = container.Resolve<IReportService>();
                Assert.Equal(ServiceState.Faulted, report.State);
                Assert.Equal(ModuleState.Faulted, module.State);
                // The module records an Error diagnostic whose Details name the failing service.
                Assert.Contains(module.DiagnosticEntries, e => e.Type == DiagnosticType.Error && e.Details == "ReportService");
                // Faulted is final for both.
                Assert.Throws<InvalidOperationException>(() => report.Load());
                Assert.Throws<InvalidOperationException>(() => module.Load());
            }
            finally
            {
                ReportService.FailOnLoad = false;
            }
        }

        [Fact]
        public void Service_refuses_transitions_out_of_order()
        {
            var container = CreateContainer();
            var service = new UploadService(container.Resolve<ILogHelperFactory>(), container.Resolve<IPublisher>());
            service.Initialize();

            // A second Initialize is refused and leaves State at Initialized.
            Assert.Throws<InvalidOperationException>(() => service.Initialize());
            Assert.Equal(ServiceState.Initialized, service.State);

            // Unloading a service that never loaded is logged, not thrown; it still ends disposed.
            service.Unload();
            Assert.True(service.IsDisposed);
            Assert.Equal(ServiceState.Initialized, service.State);
        }

        [Fact]
        public void A_service_disposed_before_it_loaded_receives_no_more_messages()
        {
            var container = CreateContainer();
            var publisher = container.Resolve<IPublisher>();
            var service = new UploadService(container.Resolve<ILogHelperFactory>(), publisher);
            // Subscribed by hand because no module wires this service here; disposing it must stop
            // delivery even though it never reached Loaded.
            publisher.MessagePublished += service.OnMessageReceived;
            service.Initialize();

            service.Dispose();
            publisher.Publish(new ReportReady { Report = "after dispose" });

            Assert.Empty(service.Received);
        }

        [Fact]
        public void Publisher_delivers_to_every_subscriber_even_when_one_throws()
        {
            var publisher = new Publisher(new LogHelperFactory());
            var received = 0;
            // The throwing handler is added first, so the count reaching the second handler shows
            // that one subscriber's exception does not stop delivery to the others.
            publisher.MessagePublished += (s, e) => throw new InvalidOperationException();
            publisher.MessagePublished += (s, e) => received++;

            publisher.Publish(new ReportReady());

            Assert.Equal(1, received);
            // A null message is rejected with ArgumentNullException instead of being delivered.
            Assert.Throws<ArgumentNullException>(() => publisher.Publish(null));
        }

        [Fact]
        public void Dependency_resolver_honours_factories_lifetimes_and_names()
        {
            IUnityContainer container = new UnityContainer();
            var resolver = new UnityDependencyResolver(container);
            var built = 0;
            // The counter exposes how often the factory runs: two unnamed resolves must return the
            // same instance and run it once.
            resolver.RegisterType<IMessageCounter, MessageCounter>(r => { built++; return new MessageCounter(10); });
            resolver.RegisterType<IMessageCounter, MessageCounter>(r => new MessageCounter(20), "second");

            Assert.Same(resolver.Resolve<IMessageCounter>(), resolver.Resolve<IMessageCounter>());
            Assert.Equal(1, built);
            Assert.Equal(20, resolver.Resolve<IMessageCounter>("second").Start);
            // ResolveAll is expected to return both the unnamed and the named registration;
            // sorting by Start makes order irrelevant, giving 10 then 20.
            Assert.Equal(new[] { 10, 20 }, resolver.ResolveAll<IMessageCounter>().Select(c => c.Start).OrderBy(x => x));
            // An interface never registered in this container resolves to null rather than
            // throwing.
            Assert.Null(resolver.Resolve<IPublisher>());
        }
    }

    public interface IMessageCounter
    {
        int Start { get; }
    }

    /// <summary>
    /// Keeps the value its factory passed, so the test can tell which registration produced an
    /// instance.
    /// </summary>
    public class MessageCounter : IMessageCounter
    {
        public MessageCounter(int start) { Start = start; }

        public int Start { get; }
    }
}
