/*
 * Provides the message, service contracts, services and module that ModuleTests drives.
 * ReportService publishes ReportReady messages through the base Service's PublishMessage.
 * UploadService records the Report text of each ReportReady it receives. SampleModule registers
 * both services with the dependency resolver when initialized and logs every lifecycle call it
 * gets in Steps. Each override is otherwise empty or trivial, so the states and diagnostics the
 * tests check come from the Service and Module base classes.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common.Logging;
using TelroTo.Modules.DependencyResolver;
using TelroTo.Modules.EventHandlers;
using TelroTo.Modules.Messages;

namespace TelroTo.Modules.Tests
{
    public class ReportReady : IMessage
    {
        /// <summary>
        /// A new Guid per instance, so every published message has its own Id.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();
        public string Report { get; set; }
    }

    public interface IReportService : IService
    {
        void Publish(string report);
    }

    public interface IUploadService : IService
    {
        List<string> Received { get; }
    }

    /// <summary>A service that publishes; it fails to load when asked to.</summary>
    public class ReportService : Service, IReportService
    {
        /// <summary>
        /// Static and shared by every instance and test. ModuleTests sets it before loading and
        /// puts it back afterwards.
        /// </summary>
        public static bool FailOnLoad { get; set; }

        public ReportService(ILogHelperFactory logHelperFactory, IPublisher publisher) : base(logHelperFactory, publisher) { }

        public override string Name => "ReportService";

        /// <summary>
        /// Wraps the text in a ReportReady and hands it to the base class, which delivers it
        /// through the shared IPublisher.
        /// </summary>
        public void Publish(string report) => PublishMessage(new ReportReady { Report = report });

        public override void OnMessageReceived(object sender, MessageEventArgs args) { }

        protected override void OnInitialize() { }

        /// <summary>
        /// The exception thrown here is what the base Load turns into the Faulted state and the
        /// Error diagnostic the failure test checks.
        /// </summary>
        protected override void OnLoad()
        {
            if (FailOnLoad)
                throw new InvalidOperationException("settings missing");
        }

        protected override void OnUnload() { }

        protected override void Dispose(bool disposing) { }
    }

    /// <summary>A service that receives the reports.</summary>
    public class UploadService : Service, IUploadService
    {
        public UploadService(ILogHelperFactory logHelperFactory, IPublisher publisher) : base(logHelperFactory, publisher) { }

        public override string Name => "UploadService";

        public List<string> Received { get; } = new List<string>();

        /// <summary>
        /// Messages of any other type are ignored. Reports are appended in the order they arrive.
        /// </summary>
        public override void OnMessageReceived(object sender, MessageEventArgs args)
        {
            if (args.Message is ReportReady ready)
                Received.Add(ready.Report);
        }

        protected override void OnInitialize() { }
        protected override void OnLoad() { }
        protected override void OnUnload() { }
        protected override void Dispose(bool disposing) { }
    }

    /// <summary>A module as 003/004/006 write them: registrations, then the services it drives.</summary>
    public class SampleModule : Module
    {
        public SampleModule(ILogHelperFactory logHelperFactory, IDependencyResolver dependencyResolver)
            : base(logHelperFactory, dependencyResolver)
        {
        }

        public override string Name => "SampleModule";

        public List<string> Steps { get; } = new List<string>();

        /// <summary>
        /// The resolver registrations come before RegisterService, which is given only an interface
        /// type, so the module has a registration to build each service from.
        /// </summary>
        protected override void OnInitialize()
        {
            DependencyResolver.RegisterType<IReportService, ReportService>();
            DependencyResolver.RegisterType<IUploadService, UploadService>();
            RegisterService(typeof(IReportService));
            RegisterService(typeof(IUploadService));
            // Recorded last, so "initialize" appears only if every registration above succeeded.
            Steps.Add("initialize");
        }

        protected override void OnLoad() => Steps.Add("load");

        protected override void OnUnload() => Steps.Add("unload");

        /// <summary>
        /// ModuleTests expects exactly one "dispose", so the base calls this once per Dispose of a
        /// loaded module.
        /// </summary>
        protected override void Dispose(bool disposing) => Steps.Add("dispose");
    }
}
