/*
 * Turns SMC host events, live or offline, into ExtensionEvent messages, sends them to the event
 * target as one batch and waits until that batch is acknowledged or failed. InflightBatches keeps
 * a shared map from batch id to a completion source. WaitForBatch registers a source before the
 * batch is enqueued, and MessageBatchAcknowledged or MessageBatchFailed later completes and
 * removes it. Live processing can also trigger a hardware model reload, and an unexpected error
 * starts a disconnection. The methods that process events or wait for batches call
 * ExpectNotDisposed first; the acknowledgement callbacks and Dispose do not.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.AccessControl;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.AccessControl.Utils;
using Lantedor.Diagnostics.Logging;
using Lantedor.FSharp.Mappers;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Descriptors;
using Lantedor.Sentinel.DeviceExtension.Talrorix.EventHandlers;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Threading.Tasks;
using SMC.Protocol.HealthReport;
using SMC.Protocol.HostEvents;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    internal class EventProcessor : ISMCEventProcessor, IDisposable
    {
        /// <summary>
        /// Message batches, which have been sent to the registrar and haven't seen an ACK/Failed notice.
        /// </summary>
        public class InflightBatches
        {
            /// <summary>
            /// Completion notifications for message batches for whom the producer is waiting for.
            /// Key: The message batch Id.
            /// Value: the completion source signalled once that message batch has been ACK'ed or failed.
            /// </summary>
            public IRef<ImmutableDictionary<Guid, TaskCompletionSource<bool>>> BatchAckListeners = new Ref<ImmutableDictionary<Guid, TaskCompletionSource<bool>>>(ImmutableDictionary<Guid, TaskCompletionSource<bool>>.Empty);
            private readonly ILogger Logger;

            public InflightBatches(ILogger logger)
            {
                Logger = logger;
            }

            /// <summary>
            /// Reads the listener from the current snapshot and completes it on a thread-pool task,
            /// so the acknowledging thread never runs the waiter's code inline. It then removes the
            /// entry. An id with no registered listener is only logged.
            /// </summary>
            public void Ack(Guid idBatch)
            {
                if (BatchAckListeners.Value.TryGetValue(idBatch, out var listener))
                {
                    Logger.Debug?.Trace("Informing listener that batch {0} was acknowledged", idBatch);

                    Task.Run(() =>
                    {
                        Logger.Debug?.Trace("Unblocking listener of batch {0}", idBatch);
                        try
                        {
                            // SetResult throws if the source is already completed; the catch logs
                            // that at Info level so it does not escape the fire-and-forget task.
                            listener.SetResult(true);
                            Logger.Debug?.Trace("Unblocked listener of batch {0}", idBatch);
                        }
                        catch (Exception ex)
                        {
                            Logger.Info?.Trace(ex, "Error when unblocking listener of batch {0}", idBatch);
                        }
                    }).FireAndForget();

                    // The listener was already captured in a local, so removing the entry here
                    // does not stop the scheduled completion. A repeated Ack for the same id then
                    // takes the "nothing asked" branch.
                    BatchAckListeners.Swap(state => state.Remove(idBatch));
                }
                else
                {
                    Logger.Debug?.Trace("Batch {0} was acknowledged, nothing asked to be informed", idBatch);
                }
            }

            /// <summary>
            /// Mirrors Ack but faults the listener with an Exception carrying the reason. The await
            /// in ProduceEventBatchAndWaitAckAsync then throws that exception, and for live events
            /// ProcessLiveEventsAsync turns it into a disconnection.
            /// </summary>
            public void Fail(Guid idBatch, string reason)
            {
                if (BatchAckListeners.Value.TryGetValue(idBatch, out var listener))
                {
                    Logger.Debug?.Trace("Informing listener that batch {0} was failed. {1}", idBatch, reason);

                    Task.Run(() =>
                    {
                        Logger.Debug?.Trace("Unblocking (to fail) listener of batch {0}", idBatch);
                        try
                        {
                            // TrySetException returns false instead of throwing when the source is
                            // already completed.
                            listener.TrySetException(new Exception(reason));
                            Logger.Debug?.Trace("Unblocked (to fail) listener of batch {0}", idBatch);
                        }
                        catch (Exception ex)
                        {
                            Logger.Info?.Trace(ex, "Error when unblocking listener of batch {0}", idBatch);
                        }
                    }).FireAndForget();

                    BatchAckListeners.Swap(state => state.Remove(idBatch));
                }
                else
                {
                    Logger.Debug?.Trace("Batch {0} was failed, but nothing asked to be informed. {1}", idBatch, reason);
                }
            }

            /// <summary>
            /// ImmutableDictionary.Add rejects a key that is already present, so each batch id can
            /// have only one listener at a time.
            /// </summary>
            public void AddListener(Guid batchId, TaskCompletionSource<bool> acked)
            {
                BatchAckListeners.Swap(state => state.Add(batchId, acked));
            }
        }

        private readonly AtomicBoolean m_disposed = new AtomicBoolean();

        private readonly IOutPortOfExtensionEvents m_eventTarget;
        private readonly ITalrorixConfigurationProvider m_talrorixConfigurationProvider;
        private readonly IHwModelReloadControl m_hwModelReloadControl;
        private readonly DescriptorSource m_descriptorProvider;
        private readonly IDisconnector m_disconnector;
        private readonly InflightBatches m_inflightBatches;
        private readonly IDeviceDescriptorRepository m_deviceDescriptorRepository;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly ILogger m_logger;
        private readonly SMCVersion m_version;
        private readonly IHealthReportService m_healthReportService;

        public EventProcessor(IOutPortOfExtensionEvents eventTarget,
                              ILogger logger,
                              IDisconnector disconnector,
                              DescriptorSource descriptorProvider,
                              IDeviceDescriptorRepository deviceDescriptorRepository,
                              IDeviceRepository deviceRepository,
                              IHealthReportService healthReportService,
                              IHwModelReloadControl hwModelReloadControl,
                              ITalrorixConfigurationProvider talrorixConfigurationProvider,
                              InflightBatches inflightBatches)
        {
            m_deviceRepository = deviceRepository;
            m_talrorixConfigurationProvider = talrorixConfigurationProvider;
            m_eventTarget = eventTarget;
            m_hwModelReloadControl = hwModelReloadControl;
            m_descriptorProvider = descriptorProvider;
            m_disconnector = disconnector;
            m_logger = logger;
            m_deviceDescriptorRepository = deviceDescriptorRepository;
            m_inflightBatches = inflightBatches;
            m_healthReportService = healthReportService;
            // Only Major and Minor of this parsed firmware version are used; each translation call
            // below builds a two-part Version from them.
            m_version = new SMCVersion(descriptorProvider.DeviceExtensionDescriptor.FirmwareVersion);
        }

        /// <inheritdoc />
        public Task WaitForBatch(Guid batchId)
        {
            ExpectNotDisposed();

            // RunContinuationsAsynchronously keeps the awaiting producer's continuation from
            // running inside the SetResult or TrySetException call made by InflightBatches.
            var acked = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            m_inflightBatches.AddListener(batchId, acked);

            return acked.Task;
        }

        /// <inheritdoc />
        public async Task ProduceEventBatchAndWaitAckAsync(IEnumerable<ExtensionEvent> messages, bool allowOnlineProcessing)
        {
            ExpectNotDisposed();

            var batchId = Guid.NewGuid();
            m_logger.Debug?.Trace("Produced batch {0}", batchId);
            // The listener is registered before EnqueueAsync. If it were registered afterwards, an
            // ACK arriving quickly would find no listener and be logged as unclaimed, and the
            // await below would never complete.
            var awaiter = WaitForBatch(batchId);
            // messages.ToList() enumerates the sequence once here, so any lazy translation runs
            // before the batch is handed to the target.
            await m_eventTarget.EnqueueAsync(new ExtensionEvent.Batch(false)
            {
                Id = batchId,
                Messages = messages.ToList(),
                AllowOnlineProcessing = allowOnlineProcessing
            });

            m_logger.Debug?.Trace("Enqueueed batch {0}", batchId);

            // No timeout applies here: this completes on ACK, throws on a failed batch, and
            // otherwise waits for as long as neither arrives.
            await awaiter;
            m_logger.Debug?.Trace("Finished waiting on batch {0}", batchId);
        }

        /// <inheritdoc />
        public IEnumerable<ExtensionEvent> HandleSMCEvent(global::SMC.Protocol.HostEvents.Live cevt)
        {
            // This method is an iterator, so the disposal check and every handler below run only
            // when the result is enumerated, not when the method is called.
            ExpectNotDisposed();

            var logger = m_logger;
            switch (cevt.Event.Tag)
            {
                case AccessControlEvent.Tags.SpecialDoorEvent:
                    var specialDoorEvent = ((AccessControlEvent.SpecialDoorEvent)cevt.Event).Item;

                    foreach (var x in SpecialDoorEvent.HandleEvent(logger, specialDoorEvent))
                        yield return x;

                    break;

                case AccessControlEvent.Tags.Shutdown:
                    var shutdown = ((AccessControlEvent.Shutdown)cevt.Event).Item;
                    // Shutdown yields no message; the disconnection is started on the thread pool
                    // and not awaited, so its errors do not reach this enumeration.
                    Task.Run(() => m_disconnector.RaiseDisconnectedAsync(shutdown.Reason));
                    break;

                case AccessControlEvent.Tags.OfflineSynchronizationCredentialsUpdated:

                    // Any credential update yields a request to synchronize everything, stamped
                    // with the current UTC time rather than the event's own timestamp.
                    yield return new ExtensionEvent.OfflineSynchronizationRequested
                    {
                        Type = OfflineSynchronizationOperationType.All,
                        TimestampUtc = DateTime.UtcNow
                    };

                    break;
                case AccessControlEvent.Tags.HealthReportDeltaUpdate:
                    var healthReport = ((AccessControlEvent.HealthReportDeltaUpdate)cevt.Event).Item;
                    // The single delta is wrapped in a one-element array so the same converter
                    // used for full reports can be reused. It is applied to the health report
                    // service before the notification is yielded.
                    var healthReportsDictionary = SMCExtension.ConvertHealthReportsToImmutableDictionary(new HealthReport[] { healthReport });
                    m_healthReportService.ProcessHealthReportDelta(healthReportsDictionary);
                    yield return new ExtensionEvent.UnitHealthReportUpdated
                    {
                        TimestampUtc = DateTime.UtcNow
                    };
                    break;

                case AccessControlEvent.Tags.HostDecisionHandoff:
                    var handoff = ((AccessControlEvent.HostDecisionHandoff)cevt.Event).Item;
                    // The configuration provider's Current value is read at the moment this case
                    // is enumerated.
                    foreach (var res in HostDecisionHandoff.HandleEvent(logger,
                                                                        m_deviceDescriptorRepository,
                                                                        handoff, m_talrorixConfigurationProvider.Current))
                        yield return res;
                    break;

                case AccessControlEvent.Tags.SpecialInput:

                    var specialInput = ((AccessControlEvent.SpecialInput)cevt.Event).Item;

                    foreach (var x in SpecialInput.HandleEvent(logger, m_deviceRepository, specialInput))
                        yield return x;

                    break;

                case AccessControlEvent.Tags.HWModelReloadRequested:

                    // ProcessLiveEventsAsync searches the collected messages for this type to
                    // decide whether to reload the hardware model.
                    yield return new ExtensionEvent.ReloadHwModelRequested(cevt.TimeStamp);
                    break;

                case AccessControlEvent.Tags.OfflineLogsAvailable: {

                    var event_ = new ExtensionEvent.OfflineLogsHintReported {
                        TimestampUtc = cevt.TimeStamp,
                        Hint = new OfflineLogsHint.OfflineLogsAvailable(null),
                    };

                    yield return event_;
                    break;
                }

                default:
                    // Every other tag goes through the generic translation, with the two-part
                    // firmware version, the current configuration and the descriptor's mixed-mode
                    // setting.
                    foreach (var x in UnitHostProtocolTranslation.TalrorixEventToExtensionMessages(logger,
                                                                                                   m_deviceDescriptorRepository,
                                                                                                   cevt.Event,
                                                                                                   new Version(m_version.Major, m_version.Minor),
                                                                                                   m_talrorixConfigurationProvider.Current,
                                                                                                   m_descriptorProvider.SMCDescriptor.HandleAccessDecisionsAsMixedMode()))
                        yield return x;
                    break;
            }
        }

        private void ExpectNotDisposed()
        {
            if (m_disposed.Value)
                throw new ObjectDisposedException("EventProcessor");
        }

        /// <inheritdoc />
        public Task ProcessOfflineEventsAsync(IEnumerable<AccessControlEvent> events)
        {
            ExpectNotDisposed();

            // Offline events skip the tag-specific handling in HandleSMCEvent and go straight to
            // the generic translation. An event that fails is logged as XML and left out, so one
            // bad event does not drop the others.
            var messages = new List<ExtensionEvent>();
            foreach (var cevt in events)
            {
                try
                {
                    var result = UnitHostProtocolTranslation.TalrorixEventToExtensionMessages(m_logger, m_deviceDescriptorRepository,
                                                                                              cevt,
                                                                                              new Version(m_version.Major, m_version.Minor),
                                                                                              m_talrorixConfigurationProvider.Current,
                                                                                              m_descriptorProvider.SMCDescriptor.HandleAccessDecisionsAsMixedMode());
                    // AddRange enumerates the result inside the try, so errors from a lazily
                    // translated sequence are caught for that event too.
                    messages.AddRange(result);
                }
                catch (Exception err)
                {
                    var xml = XmlMapper.XmlMapper<AccessControlEvent>.StaticFormat("Live", cevt).ToString();
                    m_logger.Warning?.Trace(err, "Failed to process SMC event : " + xml);
                }
            }

            // Unlike the live path, this sends a batch even when no messages were produced, and
            // marks it as not allowed for online processing.
            return ProduceEventBatchAndWaitAckAsync(messages, false);
        }

        /// <inheritdoc />
        public async Task ProcessLiveEventsAsync(IEnumerable<global::SMC.Protocol.HostEvents.Live> events)
        {
            ExpectNotDisposed();

            try
            {
                var messages = new List<ExtensionEvent>();
                foreach (var cevt in events)
                {
                    try
                    {
                        var result = HandleSMCEvent(cevt);
                        // AddRange forces the lazy HandleSMCEvent iterator to run inside this try.
                        // Null messages are dropped, and an event that throws is logged and left
                        // out of the batch.
                        messages.AddRange(result.Where(e => e != null));
                    }
                    catch (Exception err)
                    {
                        var xml = XmlMapper.XmlMapper<global::SMC.Protocol.HostEvents.Live>.StaticFormat("Live", cevt).ToString();
                        m_logger.Warning?.Trace(err, "Failed to process SMC event : " + xml);
                    }
                }

                // The reload starts before the batch is produced, and the ReloadHwModelRequested
                // message itself still stays in the batch.
                if (messages.OfType<ExtensionEvent.ReloadHwModelRequested>().Any())
                {
                    m_hwModelReloadControl.ReloadHardwareModel();
                }

                // A set of live events that yields no messages produces no batch, so there is
                // nothing to wait for.
                if (messages.Any())
                {
                    await ProduceEventBatchAndWaitAckAsync(messages, true);
                }
            }
            catch (ObjectDisposedException)
            {
                // A disposal error is rethrown without starting a disconnection.
                throw;
            }
            catch (Exception err)
            {
                //Not doing anything would leave the communication and wait for an event batch to be sent...
                m_logger.Info?.Trace(err, "Exception while handling messages: {0}", err.Message);
                // Any other error, including an enqueue failure or a batch reported as failed,
                // raises a disconnection before rethrowing. Without this, the connection would
                // keep waiting for a batch that will never be sent.
                await m_disconnector.RaiseDisconnectedAsync("Exception [" + err.Message + "] while preparing event batch");
                throw;
            }
        }

        /// <inheritdoc />
        public void MessageBatchAcknowledged(Guid idBatch)
        {
            // Acknowledgement and failure go to the InflightBatches instance passed in by the
            // factory, so they reach listeners registered through any processor sharing it.
            m_inflightBatches.Ack(idBatch);
        }

        /// <inheritdoc />
        public void MessageBatchFailed(Guid idBatch, string reason)
        {
            m_inflightBatches.Fail(idBatch, reason);
        }

        public void Dispose()
        {
            // Disposal only changes the flag; listeners still registered in InflightBatches are
            // not completed here.
            m_disposed.CompareAndSwap(true, false);
        }
    }
}
