/*
 * Abstract base for services that drives a fixed lifecycle and records its outcome. Initialize,
 * Load and disposal each call the matching protected hook (OnInitialize, OnLoad, OnUnload) between
 * two SetState calls. On success they add an information diagnostic entry; on failure they log the
 * exception, add an error entry and move to Faulted instead of rethrowing. SetState enforces the
 * allowed transitions and throws InvalidOperationException for any other. Unload, Dispose and the
 * finalizer all pass through InvokeDispose, which runs the unload step, removes OnMessageReceived
 * from the publisher's event and then calls the derived Dispose(bool). A typical run goes Idle →
 * Initializing → Initialized → Loading → Loaded → Unloading → Unloaded.
 */
using System;
using System.Collections.Generic;

using TelroTo.Common.Diagnostics;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

using TelroTo.Modules.EventHandlers;
using TelroTo.Modules.Messages;

namespace TelroTo.Modules
{
    /// <summary>
    /// Update service base class.
    /// </summary>
    public abstract class Service : IService
    {
        /// <summary>
        /// Named after the service; exposed to subclasses through Logger.
        /// </summary>
        private readonly ILoggerHelper _logger;
        /// <summary>
        /// Entries accumulate for the life of the instance and are never cleared.
        /// </summary>
        private readonly IList<DiagnosticEntry> _diagnosticEntries;
        /// <summary>
        /// Used both to publish messages and, on disposal, to detach OnMessageReceived from its
        /// event.
        /// </summary>
        private readonly IPublisher _publisher;

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        /// <param name="logHelperFactory">The log helper factory.</param>
        /// <param name="publisher">The message publisher.</param>
        protected Service(ILogHelperFactory logHelperFactory, IPublisher publisher)
        {
            // Name is read through the derived override before the derived constructor body runs,
            // so that override must not depend on fields set there.
            _logger = logHelperFactory.CreateLoggerHelper(this.Name);
            _diagnosticEntries = new List<DiagnosticEntry>();
            _publisher = publisher;
        }

        #region IService members.

        /// <summary>
        /// Gets the name of the service module.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the state of the service module.
        /// </summary>
        public ServiceState State { get; private set; }

        /// <summary>
        /// Value indicating if module disposed.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// The diagnostic entries.
        /// </summary>
        public IEnumerable<DiagnosticEntry> DiagnosticEntries
        {
            get
            {
                // Returns the live list, so entries added after a caller obtains it still appear
                // when it is enumerated later.
                return _diagnosticEntries;
            }
        }

        #endregion IService members.

        /// <summary>
        /// Publish the message to all subscribers.
        /// </summary>
        /// <param name="message">Message to publish.</param>
        protected void PublishMessage(IMessage message)
        {
            // Messages pass straight to the injected publisher, which handles delivery to
            // subscribers.
            _publisher.Publish(message);
        }

        /// <summary>
        /// Disposes the service when it is finalized.
        /// </summary>
        ~Service()
        {
            // Runs the same unload path as Dispose, but with disposing false so the derived class
            // can skip managed cleanup.
            this.InvokeDispose(false);
        }

        /// <see cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            this.InvokeDispose(true);
            // The finalizer is suppressed after cleanup so the unload sequence does not run a
            // second time.
            GC.SuppressFinalize(this);
            // IsDisposed is set only after cleanup, so it reads false while the derived
            // Dispose(bool) is running.
            this.IsDisposed = true;
        }

        /// <see cref="IService.Initialize()"/>
        public void Initialize()
        {
            // Initialize succeeds only from Idle, because only Idle permits a move to
            // Initializing; from any other state this SetState call throws before the try block,
            // with IsDisposed already reset.
            this.IsDisposed = false;
            this.SetState(ServiceState.Initializing);

            // Exceptions from OnInitialize are logged and recorded, not rethrown; callers must
            // check State to detect failure.
            try
            {
                this.OnInitialize();
                this.AddDiagnosticEntry(new DiagnosticEntry
                {
                    Context = CommonResources.STE_DIAGNOSTIC_INITIALIZE_SERVICE,
                    Message = CommonResources.STE_DIAGNOSTIC_SERVICE_INITIALIZED,
                    Type = DiagnosticType.Information
                });
                this.SetState(ServiceState.Initialized);
            }
            catch (Exception exception)
            {
                this._logger.TraceError(exception, CommonResources.STE_LOG_ERROR_WHILE_INITIALIZING_SERVICE, this.Name);
                this.AddDiagnosticEntry(new DiagnosticEntry
                {
                    Context = CommonResources.STE_DIAGNOSTIC_INITIALIZE_SERVICE,
                    Message = CommonResources.STE_DIAGNOSTIC_ERROR_INITIALIZE_SERVICE,
                    Type = DiagnosticType.Error
                });
                // Faulted is terminal: SetState accepts no further transition from it.
                this.SetState(ServiceState.Faulted);
            }
        }

        /// <see cref="IService.Load()"/>
        public void Load()
        {
            // Valid from Initialized or Unloaded, and also from Idle, since Idle accepts any
            // target; this call throws before the try block from any other state.
            this.SetState(ServiceState.Loading);

            try
            {
                this.OnLoad();
                this.AddDiagnosticEntry(new DiagnosticEntry
                {
                    Context = CommonResources.STE_DIAGNOSTIC_LOAD_SERVICE,
                    Message = CommonResources.STE_DIAGNOSTIC_SERVICE_LOADED,
                    Type = DiagnosticType.Information
                });
                this.SetState(ServiceState.Loaded);
            }
            catch (Exception exception)
            {
                this._logger.TraceError(exception, CommonResources.STE_LOG_ERROR_WHILE_LOADING_SERVICE, this.Name);
                this.AddDiagnosticEntry(new DiagnosticEntry
                {
                    Context = CommonResources.STE_DIAGNOSTIC_LOAD_SERVICE,
                    Message = CommonResources.STE_DIAGNOSTIC_ERROR_LOAD_SERVICE,
                    Type = DiagnosticType.Error
                });
                // After a failed load the service stays Faulted, and later Load or unload attempts
                // throw from SetState.
                this.SetState(ServiceState.Faulted);
            }
        }

        /// <see cref="IService.Unload()"/>
        public void Unload()
        {
            // Unloading is done by disposing, so this runs the full teardown, including detaching
            // from the publisher.
            this.Dispose();
        }

        /// <summary>
        /// Called only from InvokeDispose. It moves to Unloading, which is valid only from Loaded;
        /// from Initialized, Unloaded or Faulted, SetState throws, and InvokeDispose catches and
        /// logs that.
        /// </summary>
        private void UnloadService()
        {
            this.SetState(ServiceState.Unloading);

            try
            {
                this.OnUnload();
                this.AddDiagnosticEntry(new DiagnosticEntry
                {
                    Context = CommonResources.STE_DIAGNOSTIC_UNLOAD_SERVICE,
                    Message = CommonResources.STE_DIAGNOSTIC_SERVICE_UNLOADED,
                    Type = DiagnosticType.Information
                });
                this.SetState(ServiceState.Unloaded);
            }
            catch (Exception exception)
            {
                this._logger.TraceError(exception, CommonResources.STE_LOG_ERROR_WHILE_UNLOADING_SERVICE, this.Name);
                this.AddDiagnosticEntry(new DiagnosticEntry
                {
                    Context = CommonResources.STE_DIAGNOSTIC_UNLOAD_SERVICE,
                    Message = CommonResources.STE_DIAGNOSTIC_ERROR_UNLOAD_SERVICE,
                    Type = DiagnosticType.Error
                });
                this.SetState(ServiceState.Faulted);
            }
        }

        #region Protected Members

        /// <summary>
        /// Get logger helper.
        /// </summary>
        protected ILoggerHelper Logger
        {
            get
            {
                return _logger;
            }
        }

        /// <summary>
        /// Add a diagnostic entry.
        /// </summary>
        /// <param name="diagnosticEntry">The diagnostic entry.</param>
        protected void AddDiagnosticEntry(DiagnosticEntry diagnosticEntry)
        {
            // No duplicate or null check; the same entry may be added more than once.
            this._diagnosticEntries.Add(diagnosticEntry);
        }

        /// <summary>
        /// Initialize processing.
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
        /// Whenever a message is received.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The message event args.</param>
        public abstract void OnMessageReceived(object sender, MessageEventArgs args);

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">If disposing.</param>
        protected abstract void Dispose(bool disposing);

        /// <summary>
        /// Set service state.
        /// </summary>
        /// <param name="state">The state.</param>
        protected void SetState(ServiceState state)
        {
            // Transition table keyed by the current state; for example, Loaded may go only to
            // Unloading or Faulted.
            bool isValidTransition;

            switch (this.State)
            {
                // Idle accepts any target, including skipping straight to Loading or Faulted.
                case ServiceState.Idle:
                    isValidTransition = true;
                    break;
                case ServiceState.Initializing:
                    isValidTransition = state == ServiceState.Initialized || state == ServiceState.Faulted;
                    break;
                case ServiceState.Initialized:
                    isValidTransition = state == ServiceState.Loading || state == ServiceState.Faulted;
                    break;
                case ServiceState.Loading:
                    isValidTransition = state == ServiceState.Loaded || state == ServiceState.Faulted;
                    break;
                case ServiceState.Loaded:
                    isValidTransition = state == ServiceState.Unloading || state == ServiceState.Faulted;
                    break;
                case ServiceState.Unloading:
                    isValidTransition = state == ServiceState.Unloaded || state == ServiceState.Faulted;
                    break;
                case ServiceState.Unloaded:
                    // Unloaded allows reloading through Loading but not a new Initialize.
                    isValidTransition = state == ServiceState.Loading || state == ServiceState.Faulted;
                    break;
                // Faulted and any undefined value reject every target, so a faulted service cannot
                // be restarted.
                case ServiceState.Faulted:
                default:
                    isValidTransition = false;
                    break;
            }

            // On rejection, State is left unchanged.
            if (!isValidTransition)
            {
                throw new InvalidOperationException(string.Format("Invalid state transition. (CurrentState={0}, NewState={1})", this.State, state));
            }

            this.State = state;
        }

        #endregion Protected Members

        #region Private Members

        /// <summary>
        /// Shared teardown for Dispose and the finalizer; each step runs even if an earlier one
        /// failed.
        /// </summary>
        private void InvokeDispose(bool disposing)
        {
            try
            {
                // UnloadService traps failures from OnUnload itself; this catch covers a rejected
                // state transition, such as disposing twice (Unloaded to Unloading).
                this.UnloadService();
            }
            catch (Exception exception)
            {
                this._logger.TraceError(exception, CommonResources.STE_LOG_ERROR_WHILE_UNLOADING_SERVICE, this.Name);
            }

            // The handler is unsubscribed even when unloading was rejected, so the publisher neither
            // keeps the disposed service alive nor delivers to it.
            _publisher.MessagePublished -= this.OnMessageReceived;
            // The derived cleanup runs last, after unloading and detaching, whatever the unload
            // outcome was.
            this.Dispose(disposing);
        }

        #endregion Private Members
    }
}
