/*
 * Keeps the live state of a connection to a Master Controller and serialises every change to it
 * through posted messages. `State` is an immutable bundle of the connection's resources and flags,
 * and `With` produces modified copies of it. Public `IConnection` methods only post messages. The
 * base class dispatches each message to the matching `Handle` overload, which returns the next
 * `State`. After each dispatch a `SyncState` snapshot is published so other threads can read
 * flags, the request sender and the last health report without locking. Acknowledgement and
 * failure messages need an event processor, set by an earlier `StartProcessingEventsAsync`
 * message.
 */
using System;
using System.Collections.Immutable;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Lantedor.AccessControl.Utils;
using Lantedor.Diagnostics.Logging;
using Lantedor.Threading.Tasks;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Connection.Connected;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using static Lantedor.Sentinel.DeviceExtension.SMC.Workflows.EstablishConnection;

using SMC.Protocol.HealthReport;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Connection.Connected
{
    /// <summary>
    /// The state of the connection while connected to a Master Controller.
    /// </summary>
    internal class State : IDisposable
    {
        /// <summary>
        /// Gets the disposables bound to the lifetime of the connection.
        /// </summary>
        public IDisposable                                                                  Disposables                     { get; }

        
        /// <summary>
        /// Gets a communicator for to this Master Controller.
        /// </summary>
        public ICommunicator                                                                Communicator                    { get; }

        
        /// <summary>
        /// Gets a processor for events streamed from the Master Controller.
        /// </summary>
        public IEventPoller                                                                 EventPoller                     { get; }

        /// <summary>
        /// Gets the whole health report of the Master Controller.
        /// </summary>
        public ImmutableDictionary<Tuple<String, String>, VerificationResultItem>   HealthReport                    { get; }

        /// <summary>
        /// Gets a value indicating whether this is the initial connection.
        /// </summary>
        public bool                                                                         IsInitialConnection             { get; }

        /// <summary>
        /// Gets the remote IP Address of the Master Controller.
        /// </summary>
        public IPAddress                                                                    RemoteIPAddress                 { get; }

        /// <summary>
        /// Gets a value indicating whether we have processed the first event.
        /// </summary>
        public bool                                                                         HasSynchronized                 { get; }

        /// <summary>
        /// Gets the event processor during and after synchronization.
        /// </summary>
        public ISMCEventProcessor                                                           EventProcessor                  { get; }

        /// <summary>
        /// Stores each argument as given, without null checks; `Dispose` and the `SyncState`
        /// readers cope with null resources through null-conditional access.
        /// </summary>
        public State(IDisposable                                                          Disposables, 
                     ICommunicator                                                        Communicator, 
                     IEventPoller                                                         EventPoller,
                     ImmutableDictionary<Tuple<String, String>, VerificationResultItem>   HealthReport,
                     Boolean                                                              IsInitialConnection,
                     IPAddress                                                            RemoteIPAddress,
                     Boolean                                                              HasSynchronized,
                     ISMCEventProcessor                                                   EventProcessor)
        {
            this.Disposables            = Disposables;
            this.Communicator           = Communicator;
            this.EventPoller            = EventPoller;
            this.HealthReport           = HealthReport;
            this.IsInitialConnection    = IsInitialConnection;
            this.RemoteIPAddress        = RemoteIPAddress;
            this.HasSynchronized        = HasSynchronized;
            this.EventProcessor         = EventProcessor;
        }

        /// <summary>
        /// Tears down the poller first, then the communicator, the lifetime-bound disposables and
        /// finally the event processor if it implements `IDisposable`. `With` passes the same
        /// resource references into every new `State`, so all states derived from one another share
        /// these objects and only one of them should be disposed.
        /// </summary>
        public void Dispose()
        {
            EventPoller?.Dispose();
            // The asynchronous disposal is started but not awaited, so `Dispose` can return while
            // the communicator is still closing.
            Communicator?.DisposeAsync().FireAndForget();
            Disposables?.Dispose();

            (this.EventProcessor as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Builds a copy in which every argument left null keeps the current value. For example,
        /// `With(HasSynchronized: true)` changes only that flag. Because null means "keep", `With`
        /// cannot clear a reference property to null. Passing `false` for a nullable bool does take
        /// effect, since only null falls back.
        /// </summary>
        public State With(IDisposable Disposables = null, ICommunicator Communicator = null, IEventPoller EventPoller = null, ImmutableDictionary<Tuple<string, string>, VerificationResultItem> HealthReport = null, bool? IsInitialConnection = null, IPAddress RemoteIPAddress = null, bool? HasSynchronized = null, ISMCEventProcessor EventProcessor = null)
        {
            return new State(Disposables                 ?? this.Disposables, 
                             Communicator                ?? this.Communicator, 
                             EventPoller                 ?? this.EventPoller,
                             HealthReport                ?? this.HealthReport,
                             IsInitialConnection ?? this.IsInitialConnection,
                             RemoteIPAddress             ?? this.RemoteIPAddress,
                             HasSynchronized     ?? this.HasSynchronized,
                             EventProcessor              ?? this.EventProcessor);
        }

    }

    /// <summary>
    /// Connected state implementation
    /// </summary>
    internal partial class Implementation : StatefulMessageBasedServiceAutoDispatch<ConnectedMessage, State, 
                                                                                   ConnectedMessage.StartProcessingEventsAsync, 
                                                                                   ConnectedMessage.ProcessReportedHealthReport,
                                                                                   ConnectedMessage.ProcessReportedHealthReportDelta,
                                                                                   ConnectedMessage.ProcessHasSynchronized,
                                                                                   ConnectedMessage.SuspendPolling,
                                                                                   ConnectedMessage.ResumePolling,
                                                                                   ConnectedMessage.ProcessMessageAcked,
                                                                                   ConnectedMessage.ProcessMessageFailed>, IConnection, IHealthReportService
    {
        private readonly CancellationToken m_cancellationToken;
        private readonly ILogger           m_logger;
        /// <summary>
        /// Replaced as a whole reference after each dispatched message and read by the properties
        /// below without locking, so readers may see values one message old. All of those
        /// properties except `RequestSender` tolerate it being null.
        /// </summary>
        private          SyncState         m_syncState;

        /// <inheritdoc cref="StatefulMessageBasedServiceBatched{TMessage,TEnteringState}.DispatchIndividualMessageAsync"/>
        /// 
        protected override async Task<State> DispatchIndividualMessageAsync(State enteringState, ConnectedMessage t)
        {
            // The base dispatch routes the message to the matching `Handle` overload and yields
            // the state that overload returns.
            var newSt = await base.DispatchIndividualMessageAsync(enteringState, t);
            // Publishing one new snapshot object means readers always see four values taken from
            // the same `State`, never a mix of two states.
            m_syncState = SyncState.FromActorState(newSt);
            return newSt;
        }

        /// <summary>
        /// Unpacks the connection result and converts its health reports into the immutable
        /// dictionary form used by `State` before chaining to the other constructor.
        /// </summary>
        public Implementation(ILogger logger, ConnectionResult connectionResult, bool isInitialConnection, CancellationToken cancellationToken) : this(logger,
                                                                                                                                                    connectionResult.Communicator,
                                                                                                                                                    connectionResult.EventPoller,
                                                                                                                                                    connectionResult.RemoteIP,
                                                                                                                                                    connectionResult.Disposables,
                                                                                                                                                    isInitialConnection,
                                                                                                                                                    connectionResult.HealthReports.ConvertHealthReportsToImmutableDictionary(),
                                                                                                                                                    cancellationToken)
        {
        }

        /// <summary>
        /// Gets the current request sender to the Master Controller.
        /// </summary>
        public IRequestSender                                                             RequestSender => m_syncState.RequestSender;

        /// <summary>
        /// Gets the last reported unit health report.
        /// </summary>
        public ImmutableDictionary<Tuple<String, String>, VerificationResultItem>         LastReportedUnitHealthReport => m_syncState?.LastReport ?? ImmutableDictionary<Tuple<String, String>, VerificationResultItem>.Empty;

        /// <summary>
        /// Gets a value indicating whether the event synchronization has started and completed before.
        /// </summary>
        public bool                                                                       HasSynchronized => m_syncState?.HasSynchronized ?? false;

        /// <summary>
        /// Gets a value indicating whether this is the initial connection to the Master Controller.
        /// </summary>
        public bool                                                                       IsFirstConnection => m_syncState?.ManuallyEnrolled ?? false;

        #region IConnection Implementation

        /// <inheritdoc cref="IConnection.ResumePolling"/>
        /// 
        public void ResumePolling()
        {
            // Only queues the request; the poller is resumed later, when the actor handles the
            // message.
            Post(new ConnectedMessage.ResumePolling());
        }

        /// <inheritdoc cref="IConnection.SuspendPolling"/>
        /// 
        public void SuspendPolling()
        {
            // Only queues the request; the handler starts the suspension without waiting for it to
            // finish.
            Post(new ConnectedMessage.SuspendPolling());
        }

        /// <inheritdoc cref="IConnection.TryStartEventProcessingAsync"/>
        /// 
        public Task<bool> TryStartEventProcessingAsync(ISMCEventProcessor eventProcessor)
        {
            // Start processing and forwarding events received from the Master Controller to the registered event processor.

            var taskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // `RunContinuationsAsynchronously` keeps the caller's continuation from running inline
            // inside `SetResult` on the actor's dispatch path. The handler below completes the
            // task with true once polling has started; if `StartPolling` throws first, that
            // handler leaves the task incomplete.
            Post(new ConnectedMessage.StartProcessingEventsAsync() { EventProcessor = eventProcessor, Result = taskCompletionSource });
            return taskCompletionSource.Task;
        }

        /// <inheritdoc cref="IConnection.ProcessReportedHealthReport"/>
        /// 
        public void ProcessReportedHealthReport(ImmutableDictionary<Tuple<String, String>, VerificationResultItem> healthReportDictionary)
        {
            // Carries a full report that replaces the stored one entirely when handled.
            Post(new ConnectedMessage.ProcessReportedHealthReport() { HealthReportDictionary = healthReportDictionary });
        }

        /// <inheritdoc cref="IConnection.ProcessHealthReportDelta"/>
        /// 
        public void ProcessHealthReportDelta(ImmutableDictionary<Tuple<String, String>, VerificationResultItem> healthReportDictionary)
        {
            // Carries only changed entries, which the handler merges key by key into the stored
            // report.
            Post(new ConnectedMessage.ProcessReportedHealthReportDelta() { HealthReportDictionary = healthReportDictionary });
        }

        /// <inheritdoc cref="IConnection.ProcessHasSynchronized"/>
        /// 
        public void ProcessHasSynchronized()
        {
            // Marks the connection as synchronized once the handler runs; `HasSynchronized`
            // reflects it only after the next snapshot.
            Post(new ConnectedMessage.ProcessHasSynchronized());
        }

        /// <inheritdoc cref="IConnection.MessageBatchAcknowledged"/>
        /// 
        public void MessageBatchAcknowledged(Guid idBatch)
        {
            // Forwarded through the actor; the handler throws if no event processor has been
            // registered yet.
            Post(new ConnectedMessage.ProcessMessageAcked() { IdBatch = idBatch });
        }

        /// <inheritdoc cref="IConnection.MessageBatchFailed"/>
        /// 
        public void MessageBatchFailed(Guid idBatch, String reason)
        {
            // Same path as an acknowledgement, carrying the failure reason along with the batch
            // id.
            Post(new ConnectedMessage.ProcessMessageFailed() { IdBatch = idBatch, Reason = reason });
        }

        #endregion

        #region Messages Handling

         /// <inheritdoc cref="StatefulMessageBasedServiceAutoDispatch{TMessage,TEnteringState,TStartSynchingEvents,TProcessReportedHealthReport,TProcessReportedHealthReportDelta,TProcessHasSynchronized,TSuspendPolling,TResumePolling,TProcessMessageAcked,TProcessMessageFailed}.Handle(TEnteringState, ExiSMC.StartProcessingEventsAsync)"/>
        /// 
        protected override Task<State> Handle(State enteringState, ConnectedMessage.StartProcessingEventsAsync message)
        {
            var newEventProcessor = message.EventProcessor;

            // Because `With` ignores null, a message whose `EventProcessor` is null keeps any
            // previously stored processor.
            var newState = enteringState.With(EventProcessor: newEventProcessor);

            // Polling is started with the processor that was just recorded, on the poller shared
            // by the entering and new states.
            newState.EventPoller.StartPolling(newEventProcessor);
            // `Result` is optional, so the message can also be posted by code that does not wait
            // for a result.
            message.Result?.SetResult(true);
            return Task.FromResult(newState);
        }

        /// <inheritdoc cref="StatefulMessageBasedServiceAutoDispatch{TMessage,TEnteringState,TStartSynchingEvents,TProcessReportedHealthReport,TProcessReportedHealthReportDelta,TProcessHasSynchronized,TSuspendPolling,TResumePolling,TProcessMessageAcked,TProcessMessageFailed}.Handle(TEnteringState, ExiSMC.ProcessReportedHealthReport)"/>
        /// 
        protected override Task<State> Handle(State enteringState, ConnectedMessage.ProcessReportedHealthReport message)
        {
            // Keys absent from the new report are dropped. If the message's dictionary is null,
            // `With` keeps the old report instead.
            return Task.FromResult(enteringState.With(HealthReport: message.HealthReportDictionary));
        }

        /// <inheritdoc cref="StatefulMessageBasedServiceAutoDispatch{TMessage,TEnteringState,TStartSynchingEvents,TProcessReportedHealthReport,TProcessReportedHealthReportDelta,TProcessHasSynchronized,TSuspendPolling,TResumePolling,TProcessMessageAcked,TProcessMessageFailed}.Handle(TEnteringState, ExiSMC.ProcessReportedHealthReportDelta)"/>
        /// 
        protected override Task<State> Handle(State enteringState, ConnectedMessage.ProcessReportedHealthReportDelta message)
        {
            var newState = enteringState;

            // Update the reported device health report properly.
            foreach (var keyValuePair in message.HealthReportDictionary)
            {
                // `SetItem` adds new keys and overwrites existing ones, while keys missing from
                // the delta stay. For example, {(A,x):r1, (B,y):r2} merged with {(B,y):r3,
                // (C,z):r4} gives {(A,x):r1, (B,y):r3, (C,z):r4}.
                newState = newState.With(HealthReport: newState.HealthReport.SetItem(keyValuePair.Key, keyValuePair.Value));
            }

            return Task.FromResult(newState);
        }

       
        /// <inheritdoc cref="StatefulMessageBasedServiceAutoDispatch{TMessage,TEnteringState,TStartSynchingEvents,TProcessReportedHealthReport,TProcessReportedHealthReportDelta,TProcessHasSynchronized,TSuspendPolling,TResumePolling,TProcessMessageAcked,TProcessMessageFailed}.Handle(TEnteringState, ExiSMC.ProcessHasSynchronized)"/>
        /// 
        protected override Task<State> Handle(State enteringState, ConnectedMessage.ProcessHasSynchronized message)
        {
            // After this, later `With` calls that omit `HasSynchronized` keep it true.
            return Task.FromResult(enteringState.With(HasSynchronized: true));
        }

        /// <inheritdoc cref="StatefulMessageBasedServiceAutoDispatch{TMessage,TEnteringState,TStartSynchingEvents,TProcessReportedHealthReport,TProcessReportedHealthReportDelta,TProcessHasSynchronized,TSuspendPolling,TResumePolling,TProcessMessageAcked,TProcessMessageFailed}.Handle(TEnteringState, ExiSMC.SuspendPolling)"/>
        /// 
        protected override Task<State> Handle(State enteringState, ConnectedMessage.SuspendPolling message)
        {
            // The suspension is not awaited, so the actor may handle later messages, including a
            // resume, before the suspension has completed.
            enteringState.EventPoller.SuspendAsync().FireAndForget();
            return Task.FromResult(enteringState);
        }

        /// <inheritdoc cref="StatefulMessageBasedServiceAutoDispatch{TMessage,TEnteringState,TStartSynchingEvents,TProcessReportedHealthReport,TProcessReportedHealthReportDelta,TProcessHasSynchronized,TSuspendPolling,TResumePolling,TProcessMessageAcked,TProcessMessageFailed}.Handle(TEnteringState, ExiSMC.ResumePolling)"/>
        /// 
        protected override Task<State> Handle(State enteringState, ConnectedMessage.ResumePolling message)
        {
            // Resuming is synchronous, so the poller is already resumed when the unchanged state
            // is returned.
            enteringState.EventPoller.Resume();
            return Task.FromResult(enteringState);
        }

        /// <inheritdoc cref="StatefulMessageBasedServiceAutoDispatch{TMessage,TEnteringState,TStartSynchingEvents,TProcessReportedHealthReport,TProcessReportedHealthReportDelta,TProcessHasSynchronized,TSuspendPolling,TResumePolling,TProcessMessageAcked,TProcessMessageFailed}.Handle(TEnteringState, ExiSMC.ProcessMessageAcked)"/>
        /// 
        protected override Task<State> Handle(State enteringState, ConnectedMessage.ProcessMessageAcked message)
        {
            // An acknowledgement only makes sense once a `StartProcessingEventsAsync` message has
            // set a processor; the exception propagates out of the dispatch.
            if (enteringState.EventProcessor == null)
            {
                throw new InvalidOperationException("Acknowledged with no event processor?");
            }
            // The state itself is unchanged; the processor handles the acknowledgement.
            enteringState.EventProcessor.MessageBatchAcknowledged(message.IdBatch);
            return Task.FromResult(enteringState);
        }

        /// <inheritdoc cref="StatefulMessageBasedServiceAutoDispatch{TMessage,TEnteringState,TStartSynchingEvents,TProcessReportedHealthReport,TProcessReportedHealthReportDelta,TProcessHasSynchronized,TSuspendPolling,TResumePolling,TProcessMessageAcked,TProcessMessageFailed}.Handle(TEnteringState, ExiSMC.ProcessMessageFailed)"/>
        /// 
        protected override Task<State> Handle(State enteringState, ConnectedMessage.ProcessMessageFailed message)
        {
            // Same precondition as for acknowledgements; the batch id is included in the message
            // to help trace the unmatched failure.
            if (enteringState.EventProcessor == null)
            {
                throw new InvalidOperationException($"Failed batch {message.IdBatch} with no event processor?");
            }
            // The reason string is passed through unchanged, and the actor state stays the same.
            enteringState.EventProcessor.MessageBatchFailed(message.IdBatch, message.Reason);
            return Task.FromResult(enteringState);
        }

        #endregion

        /// <summary>
        /// State info used by other threads.
        /// Because this access is right now mostly diagnostics related, there isn't any locking involved since
        ///  we can afford "slightly" out values.
        /// </summary>
        private class SyncState
        {
            public Boolean HasSynchronized { get; }

            /// <summary>
            /// Holds the connection's initial-connection flag (see `FromActorState`) and is exposed
            /// as `IsFirstConnection`.
            /// </summary>
            public Boolean ManuallyEnrolled { get; }

            /// <summary>
            /// Filled from `State.Communicator`, so the request sender handed out is the
            /// connection's communicator.
            /// </summary>
            public IRequestSender RequestSender { get; }
            
            /// <summary>
            /// The health report as of the last dispatched message, after any replacement or delta
            /// merge.
            /// </summary>
            public ImmutableDictionary<Tuple<String, String>, VerificationResultItem> LastReport { get; }

            public SyncState(bool HasSynchronized, bool ManuallyEnrolled, IRequestSender RequestSender, ImmutableDictionary<Tuple<string, string>, VerificationResultItem> LastReport)
            {
                this.HasSynchronized = HasSynchronized;
                this.ManuallyEnrolled = ManuallyEnrolled;
                this.RequestSender = RequestSender;
                this.LastReport = LastReport;
            }

            public static SyncState FromActorState(State st)
            {
                // Copies the four values that other threads read; the remaining `State` members
                // stay reachable only from the actor.
                return new SyncState(st.HasSynchronized, st.IsInitialConnection, st.Communicator, st.HealthReport);
            }
        }
    }
}
