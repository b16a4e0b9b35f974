/*
 * Hosts the update engine and a web API inside a Windows service. The constructor builds a Unity
 * container. Start then resolves the update behavior, starts the web API host and starts the
 * update behavior, in that order. OnStart runs Start on a new thread, while console mode calls it
 * directly. When the update behavior raises WebApiRequiresReboot, the web host is disposed and
 * built again. Each setup step catches and logs its own exceptions rather than throwing them, so a
 * field may still be null when later steps run.
 */
using Lantedor.Diagnostics.Logging;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using TelroTo.Core;
using TelroTo.Web.Proxy;
using TelroTo.WebApi;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;

namespace LorleTro
{
    public class TelroTo : ServiceBase
    {
        private readonly ILogger _logger;
        private IUnityContainer _container;
        private WebApiHost _webApiHost;

        private IUpdateServiceBehavior _updateServiceBehavior;
        private IContainer components = null;

        private Thread UpdaterServiceThread { get; set; }

        public TelroTo()
        {            
            InitializeComponent();

            // The logger is created before InitializeContainer because that method's catch block
            // writes through it.
            _logger = GlobalLogManager.CreateInstanceLogger(this, "TelroTo") ?? GlobalLogManager.NullLogger;

            InitializeContainer();
        }

        /// <summary>
        /// The reboot handler is subscribed before Initialize runs, so the handler is already in
        /// place for anything Initialize raises. If Resolve throws, _updateServiceBehavior stays
        /// null.
        /// </summary>
        private void InitializeGus()
        {
            try
            {
                _updateServiceBehavior = _container.Resolve<IUpdateServiceBehavior>();

                _updateServiceBehavior.WebApiRequiresReboot += OnWebApiRequiresReboot;
                _updateServiceBehavior.Initialize();
            }
            catch (Exception ex)
            {
                var message = "Failed to initialize GUS";
                _logger.TraceError(ex, message);
            }
        }

        protected override void OnStart(string[] args)
        {
            // Start runs on its own thread so OnStart can return to the service control manager
            // without waiting for setup.
            UpdaterServiceThread = new Thread(Start);
            UpdaterServiceThread.Start();
        }

        protected override void OnStop()
        {
            try
            {
                // The web host is disposed before the update engine, so no request reaches an
                // engine that is being torn down.
                _webApiHost?.Dispose();
                // Setting each field to null after disposing it means a repeated OnStop skips
                // those disposals through the ?. operator.
                _webApiHost = null;

                _updateServiceBehavior?.Dispose();
                _updateServiceBehavior = null;

                _logger.TraceInformation(CommonResources.STE_LOG_APP_CLOSING);

                // The container disposes its singletons (the entity managers save their values),
                // so nothing is left to a finalizer running after the console has closed.
                _container?.Dispose();
                _container = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the web host is recycled here. The same container and update behavior are passed to
        /// the new host.
        /// </summary>
        private void OnWebApiRequiresReboot(object sender, EventArgs eventArgs)
        {
            // Here we can only Restart the Host.
            _webApiHost?.Dispose();
            StartWebApiHost();
        }

        /// <summary>
        /// InitializeGus sits outside the try block because it catches its own errors.
        /// </summary>
        public void Start()
        {
            InitializeGus();

            try
            {
                StartWebApiHost();

                // If GUS initialization failed, this call throws, and the catch below logs it as a
                // failed start.
                _updateServiceBehavior.Start();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_START_SERVICE);
            }
        }

        private void InitializeContainer()
        {
            try
            {
                // If this throws, _container stays null, and later Resolve calls fail inside their
                // own try blocks.
                _container = UnityConfig.GetConfiguredContainer();
            }
            catch (Exception ex)
            {
                var message = "Failed to initialize UnityContainer";
                _logger.TraceError(ex, message);
            }
        }

        private void StartWebApiHost()
        {
            try
            {
                var mappingHelper = _container.Resolve<IMappingHelper>();
                var mediator = _container.Resolve<IMediator>();
                // The proxy client is given the update behavior instance directly rather than one
                // resolved from the container.
                var proxyClient = new WebProxyClient(_updateServiceBehavior, mappingHelper);

                _webApiHost = new WebApiHost(_container, mappingHelper, proxyClient, mediator);
                _webApiHost.StartHost();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_WEB_API_HOST);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// ServiceName identifies this service to the service control manager.
        /// </summary>
        private void InitializeComponent()
        {
            ServiceName = "LorleTro";
        }
        #endregion
    }
}
