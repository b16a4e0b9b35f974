using System;
using System.Collections.Generic;
using System.Linq;

using TelroTo.Common.Diagnostics;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

using TelroTo.Modules.DependencyResolver;

namespace TelroTo.Modules
{
    /// <summary>
    /// Update service module base class. A module registers its types with the dependency resolver
    /// in OnInitialize and names there, with RegisterService, the services the base then resolves,
    /// subscribes to the published messages and drives through Initialize, Load and Unload.
    /// </summary>
    public abstract class Module : IModule
    {
        private readonly ILoggerHelper _logger;
        private readonly List<Type> _serviceTypes = new List<Type>();
        private readonly List<IService> _services = new List<IService>();
        private readonly List<DiagnosticEntry> _diagnosticEntries = new List<DiagnosticEntry>();
        private IPublisher _publisher;

        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/> class.
        /// </summary>
        /// <param name="logHelperFactory">The log helper factory.</param>
        /// <param name="dependencyResolver">The dependency resolver the module registers its types with.</param>
        protected Module(ILogHelperFactory logHelperFactory, IDependencyResolver dependencyResolver)
        {
            DependencyResolver = dependencyResolver;
            _logger = logHelperFactory.CreateLoggerHelper(this.Name);
        }

        #region IModule members.

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the state of the module.
        /// </summary>
        public ModuleState State { get; private set; }

        /// <summary>
        /// Gets a value indicating if the module is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The module's own diagnostic entries followed by those of its services.
        /// </summary>
        public IEnumerable<DiagnosticEntry> DiagnosticEntries
        {
            get { return _diagnosticEntries.Concat(_services.SelectMany(s => s.DiagnosticEntries)).ToList(); }
        }

        /// <see cref="IModule.Initialize()"/>
        public void Initialize()
        {
            this.SetState(ModuleState.Initializing);

            try
            {
                this.OnInitialize();

                _publisher = (IPublisher)DependencyResolver.Resolve(typeof(IPublisher));
                foreach (var serviceType in _serviceTypes)
                {
                    var service = (IService)DependencyResolver.Resolve(serviceType);
                    _services.Add(service);
                    // Service unsubscribes itself when it is unloaded.
                    _publisher.MessagePublished += service.OnMessageReceived;
                    service.Initialize();
                }

                this.EndStep(ModuleState.Initialized, CommonResources.STE_DIAGNOSTIC_INITIALIZE_MODULE,
                    CommonResources.STE_DIAGNOSTIC_MODULE_INITIALIZED, CommonResources.STE_DIAGNOSTIC_ERROR_INITIALIZE_MODULE);
            }
            catch (Exception exception)
            {
                this.Fault(exception, CommonResources.STE_LOG_ERROR_WHILE_INITIALIZING_MODULE,
                    CommonResources.STE_DIAGNOSTIC_INITIALIZE_MODULE, CommonResources.STE_DIAGNOSTIC_ERROR_INITIALIZE_MODULE);
            }
        }

        /// <see cref="IModule.Load()"/>
        public void Load()
        {
            this.SetState(ModuleState.Loading);

            try
            {
                // The module's own loading (its settings) comes before the services', which read them.
                this.OnLoad();
                foreach (var service in _services)
                {
                    service.Load();
                }

                this.EndStep(ModuleState.Loaded, CommonResources.STE_DIAGNOSTIC_LOAD_MODULE,
                    CommonResources.STE_DIAGNOSTIC_MODULE_LOADED, CommonResources.STE_DIAGNOSTIC_ERROR_LOAD_MODULE);
            }
            catch (Exception exception)
            {
                this.Fault(exception, CommonResources.STE_LOG_ERROR_WHILE_LOADING_MODULE,
                    CommonResources.STE_DIAGNOSTIC_LOAD_MODULE, CommonResources.STE_DIAGNOSTIC_ERROR_LOAD_MODULE);
            }
        }

        /// <see cref="IModule.Unload()"/>
        public void Unload()
        {
            this.SetState(ModuleState.Unloading);

            try
            {
                // Services are unloaded in the reverse order of their loading.
                foreach (var service in Enumerable.Reverse(_services))
                {
                    service.Unload();
                }
                this.OnUnload();

                this.EndStep(ModuleState.Unloaded, CommonResources.STE_DIAGNOSTIC_UNLOAD_MODULE,
                    CommonResources.STE_DIAGNOSTIC_MODULE_UNLOADED, CommonResources.STE_DIAGNOSTIC_ERROR_UNLOAD_MODULE);
            }
            catch (Exception exception)
            {
                this.Fault(exception, CommonResources.STE_LOG_ERROR_WHILE_UNLOADING_MODULE,
                    CommonResources.STE_DIAGNOSTIC_UNLOAD_MODULE, CommonResources.STE_DIAGNOSTIC_ERROR_UNLOAD_MODULE);
            }
        }

        /// <see cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (this.State == ModuleState.Loaded)
            {
                this.Unload();
            }

            // Services that were never unloaded have not unsubscribed themselves.
            if (_publisher != null)
            {
                foreach (var service in _services.Where(s => !s.IsDisposed))
                {
                    _publisher.MessagePublished -= service.OnMessageReceived;
                }
            }

            this.Dispose(true);
            this.IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        #endregion IModule members.

        #region Protected Members

        /// <summary>
        /// Gets the dependency resolver the module registers its types with.
        /// </summary>
        protected IDependencyResolver DependencyResolver { get; }

        /// <summary>
        /// Get logger helper.
        /// </summary>
        protected ILoggerHelper Logger
        {
            get { return _logger; }
        }

        /// <summary>
        /// Names a service, by the type it is registered under, that the module drives. Called from
        /// OnInitialize, after the service's registration.
        /// </summary>
        /// <param name="serviceType">The registered type of the service; it must be an <see cref="IService"/>.</param>
        protected void RegisterService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException(nameof(serviceType));
            }

            if (!typeof(IService).IsAssignableFrom(serviceType))
            {
                throw new ArgumentException(serviceType.FullName + " is not an " + nameof(IService) + ".", nameof(serviceType));
            }

            _serviceTypes.Add(serviceType);
        }

        /// <summary>
        /// Add a diagnostic entry.
        /// </summary>
        /// <param name="diagnosticEntry">The diagnostic entry.</param>
        protected void AddDiagnosticEntry(DiagnosticEntry diagnosticEntry)
        {
            _diagnosticEntries.Add(diagnosticEntry);
        }

        /// <summary>
        /// Initialize processing: registrations of the module's types and services.
        /// </summary>
        protected abstract void OnInitialize();

        /// <summary>
        /// Load processing.
        /// </summary>
        protected abstract void OnLoad();

        /// <summary>
        /// Unload processing.
        /// </summary>
        protected abstract void OnUnload();

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">If disposing.</param>
        protected abstract void Dispose(bool disposing);

        #endregion Protected Members

        #region Private Members

        /// <summary>
        /// Ends a step in its done state, or in Faulted when one of the services faulted during it.
        /// </summary>
        private void EndStep(ModuleState doneState, string context, string doneMessage, string errorMessage)
        {
            var faulted = _services.Where(s => s.State == ServiceState.Faulted).Select(s => s.Name).ToList();
            if (faulted.Count > 0)
            {
                this.AddDiagnosticEntry(new DiagnosticEntry
                {
                    Context = context,
                    Message = errorMessage,
                    Details = string.Join(", ", faulted),
                    Type = DiagnosticType.Error
                });
                this.SetState(ModuleState.Faulted);
                return;
            }

            this.AddDiagnosticEntry(new DiagnosticEntry
            {
                Context = context,
                Message = doneMessage,
                Type = DiagnosticType.Information
            });
            this.SetState(doneState);
        }

        private void Fault(Exception exception, string logMessage, string context, string errorMessage)
        {
            _logger.TraceError(exception, logMessage, this.Name);
            this.AddDiagnosticEntry(new DiagnosticEntry
            {
                Context = context,
                Message = errorMessage,
                Details = exception.Message,
                Type = DiagnosticType.Error
            });
            this.SetState(ModuleState.Faulted);
        }

        private void SetState(ModuleState state)
        {
            bool isValidTransition;

            switch (this.State)
            {
                case ModuleState.Idle:
                    isValidTransition = state == ModuleState.Initializing;
                    break;
                case ModuleState.Initializing:
                    isValidTransition = state == ModuleState.Initialized || state == ModuleState.Faulted;
                    break;
                case ModuleState.Initialized:
                case ModuleState.Unloaded:
                    isValidTransition = state == ModuleState.Loading || state == ModuleState.Faulted;
                    break;
                case ModuleState.Loading:
                    isValidTransition = state == ModuleState.Loaded || state == ModuleState.Faulted;
                    break;
                case ModuleState.Loaded:
                    isValidTransition = state == ModuleState.Unloading || state == ModuleState.Faulted;
                    break;
                case ModuleState.Unloading:
                    isValidTransition = state == ModuleState.Unloaded || state == ModuleState.Faulted;
                    break;
                default:
                    isValidTransition = false;
                    break;
            }

            if (!isValidTransition)
            {
                throw new InvalidOperationException(string.Format("Invalid module state transition. (Module={0}, CurrentState={1}, NewState={2})", this.Name, this.State, state));
            }

            this.State = state;
        }

        #endregion Private Members
    }
}
