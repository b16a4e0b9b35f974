/*
 * Drives one secure-mode unit from enrollment to teardown. The constructor builds the API wrapper,
 * the configuration manager, the logger and an Akka actor for alarms. ConnectAsync updates the
 * unit's web settings, picks the control port (4433 with TLS certificates, or 4050 with seed-based
 * encryption), opens the channel through CommunicationClientWrapper, pulls the unit's files, and
 * then awaits m_connectionResult. OnConnected completes that result at the end of initialization
 * and OnError faults it. Alarms pass from the client through the actor to OnAlarmReceived, which
 * separates live events from the offline logs that ProcessOfflineLogs later turns into access and
 * zone records.
 */
using Akka.Actor;
using Akka.Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Actions;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using static Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations.CommHosts;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Queries;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.VertXInfo;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;
using Lantedor.AccessControl.Extensions.HID.VertX.Secure.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.Secure.Interop;
using Lantedor.AccessControl.Extensions.HID.VertX.Secure.Resources;
using Lantedor.AccessControl.Extensions.HID.VertX.Secure.Workflows;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Common.Define;
using Lantedor.Platform.Resources;
using Lantedor.Security;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using static Lantedor.Sentinel.Common.XmlBusinessObjects.Unit.XmlUnit;
using Lantedor.Sentinel.Credentials;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.VertX.Workflow;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AccessManager;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using InputState = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses.InputState;
using X509Certificate = System.Security.Cryptography.X509Certificates.X509Certificate;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure
{
    // Proxy class that wraps everything that's use to communicate with the gateway.
    public class Extension : ExtensionBase, ISupportLockdown
    {
        #region Properties

        // The secure channel's alarms count in the process's VertX counters, as the legacy driver's do.
        private static PerformanceCounter AlarmQueueDepthSecureMode => AlarmQueueDepthCounter;
        /// <summary>
        /// Counts only the alarms that OnAlarmReceived classifies as online events. Alarms sent
        /// down the offline log path are not counted here.
        /// </summary>
        private static PerformanceCounter AlarmCounterSecureMode => AlarmCounter;

        /// <summary>
        /// Owns the extension's single communication client. It picks the crypto object from the
        /// port, creates the client with the connection parameters, and passes the client's
        /// disconnect, alarm and trace events back to the extension. ConnectAsync creates one
        /// wrapper per connection attempt, and the extension's Dispose disposes it.
        /// </summary>
        public class CommunicationClientWrapper : IDisposable
        {
            /// <summary>
            /// Back reference that every event handler below reads. Dispose sets it to null.
            /// </summary>
            private Extension m_extension = null;
            public Interfaces.FS.ICommunicationClient CommClient { get; set; } = null;
            public Interfaces.FS.IVertXCrypto Crypto { get; } = null;
            public CommunicationClientWrapper(Extension extension, IPAddress address, int port, string sharedSeed, X509Certificate clientCertificate, string serverPublicKey)
            {
                m_extension = extension;
                // Port 4050 gets VertXCrypto, whose key comes from the remote encryption service
                // fed with the shared seed. Any other port, such as 4433 chosen in ConnectAsync
                // for OPIN over TLS, gets VertXSSLCrypto, which returns the bytes unchanged.
                if (port == 4050)
                {
                    // The initializer replaces the empty constructor seed with sharedSeed straight
                    // away, so Init later uses the caller's seed.
                    Crypto = new VertXCrypto("")
                    {
                        Seed = sharedSeed
                    };
                }
                else
                {
                    Crypto = new VertXSSLCrypto();
                }
                // The client receives the crypto object, the address and port, the client
                // certificate and the expected server public key string. The certificate is null
                // unless ConfigureOpinOverTLS has run on this extension. The key string is
                // whatever the descriptor holds in OpinTlsCertificate.
                CommClient = Lantedor.AccessControl.Extensions.HID.VertX.FS.CommunicationClients.CreateCommunicationClient(new Interfaces.FS.ConnectionParams(Crypto, address, port, clientCertificate, serverPublicKey));
                // Handlers are attached before the constructor returns, so every event the client
                // raises from then on reaches the extension. Calling Init a second time would
                // attach each handler twice.
                Init();
                m_extension.Logger.TraceDebug("GetCommunicationClient [{0}]: result {1}", m_extension.CurrentDescriptor.MacAddressShort, CommClient);
            }
            public void Init()
            {
                CommClient.OnDisconnected += OnDisconnected;
                CommClient.OnAlarm += OnAlarm;
                CommClient.OnTrace += OnTrace;
            }

            /// <summary>
            /// Disposes the client, detaches the three handlers and drops the back reference. The
            /// extension clears its own m_commClientWrapper field afterwards.
            /// </summary>
            public void Dispose()
            {
                CommClient.Dispose();
                CommClient.OnDisconnected -= OnDisconnected;
                CommClient.OnAlarm -= OnAlarm;
                CommClient.OnTrace -= OnTrace;
                m_extension = null;
            }

            /// <summary>
            /// The queue-depth counter is incremented here and decremented by the actor when it
            /// handles the message, so it shows alarms handed over but not yet processed. Tell only
            /// enqueues the message, so the client's receive path returns without waiting for the
            /// alarm to be processed.
            /// </summary>
            private void OnAlarm(object sender, Interfaces.FS.Alarm data)
            {
                AlarmQueueDepthSecureMode?.Increment();
                m_extension.Logger.TraceDebug($"Alarm received, telling alarm processor actor. Data: {data.Data}");
                m_extension.alarmProcessor.Tell(data);
            }

            /// <summary>
            /// Passes the reason text to RaiseDisconnected. That method reports a creation failure
            /// while connecting, unregisters the extension and disposes the client.
            /// </summary>
            private void OnDisconnected(object sender, string data)
            {
                m_extension.RaiseDisconnected(data);
            }

            private void OnTrace(object sender, Interfaces.FS.TraceEvent data)
            {
                m_extension.Logger.TraceDebug(data.ToString());
            }
        }

        public EventHandler<ActionCompletedEventArgs> ActionCompleted;

        public void SetOfflineSyncEnabler(Action<bool, string> offlineSyncEnabler)
        {
            m_offlineSyncEnabler = offlineSyncEnabler;
        }

        /// <summary>
        /// Reads m_oConnectionInfo. The constructor fills it from the descriptor's static IP and
        /// CommandPort, and ConnectAsync replaces it with the caller's connection info after
        /// forcing that info's port to CommandPort.
        /// </summary>
        public IPEndPoint EndPoint => m_oConnectionInfo.EndPoint;

        /// <summary>
        /// Null until ConnectAsync creates a wrapper, and null again after Dispose clears it. Each
        /// new connection attempt builds a new wrapper, so the client behind this property changes.
        /// </summary>
        internal Interfaces.FS.ICommunicationClient CommunicationClient => m_commClientWrapper?.CommClient;

        internal string ShortMac => CurrentDescriptor.MacAddressShort;
        private CommunicationClientWrapper m_commClientWrapper = null;

        private Action<bool, string> m_offlineSyncEnabler;

        // The vertx wrapper's goal is to give access to VertX functionalities
        // like doors, inputs, outputs...
        private VertXApiWrapper m_oVertXManager;

        /// <summary>
        /// Set on each OnVertXConnected call. OnWorkflowCompleted clears it after detaching its
        /// handlers.
        /// </summary>
        private Workflows.InitializationWorkflow m_oWorkflow;
        private TaskManager m_vertxTaskManager;

        /// <summary>
        /// Built on the first read and kept for the life of the extension, so it is bound to
        /// whichever CommunicationClient exists at that moment. Within ConnectAsync the first read
        /// comes after the wrapper is created. Creating it also subscribes OnTaskStarted through
        /// SubscribeTaskManager.
        /// </summary>
        public override TaskManagerBase VertXTaskManager
        {
            get
            {
                if (m_vertxTaskManager == null)
                {
                    m_vertxTaskManager = new TaskManager(CurrentDescriptor.MacAddressShort, Logger, CommunicationClient);
                    SubscribeTaskManager();
                }
                return m_vertxTaskManager;
            }
        }

        public override VertXApiBase VertXWrapper => m_oVertXManager;

        /// <summary>
        /// ConnectAsync sets this when the firmware version was unknown, when the descriptor asks
        /// for interface discovery, or when a firmware upgrade requires it. OnVertXConnected passes
        /// it to the workflow's Start.
        /// </summary>
        private bool m_shouldTriggerDiscovery = false;
        /// <summary>
        /// Computed in ConnectAsync by PostFirmwareUpgradeOperationsRequired. InterfaceDiscovery
        /// feeds m_shouldTriggerDiscovery. InterfaceUpdate triggers PushAllEEPROMValues in
        /// ConnectAsync and is also passed to the workflow in OnVertXConnected.
        /// </summary>
        private PostFirmwareUpgradeOperations m_PostFwUpgradeOperationRequirements;
        /// <summary>
        /// ConfigureOpinOverTLS sets this to the process-wide extension certificate, and the next
        /// CommunicationClientWrapper uses it as its client certificate.
        /// </summary>
        private X509Certificate m_opinTlsClientCertificate;
        /// <summary>
        /// Created in the constructor under a unique name and stopped in Dispose. The wrapper's
        /// OnAlarm sends every alarm to it.
        /// </summary>
        private IActorRef alarmProcessor;

        #endregion Properties

        /// <summary>
        /// Receives each alarm from the wrapper and runs OnAlarmReceived on it. An actor handles
        /// one message at a time, so one extension's alarms are processed one after another in
        /// arrival order, on the dispatcher named in the constructor.
        /// </summary>
        class AlarmProcessorActor : ReceiveActor
        {
            public AlarmProcessorActor(Extension extension)
            {
                Receive<Interfaces.FS.Alarm>((message) =>
                {
                    // Decrements the counter that the wrapper's OnAlarm incremented, before the
                    // alarm is processed.
                    AlarmQueueDepthSecureMode?.Decrement();
                    extension.OnAlarmReceived(message);
                });
            }
        }


        /// <summary>
        /// Encryption for the port-4050 channel, delegated to a remote service. Init must run
        /// before Encrypt or Decrypt. It resolves the service proxy in the configured encryption
        /// domain and fetches a key for the given message and Seed. Until then _secureCrypto is
        /// null and no key is set.
        /// </summary>
        public class VertXCrypto : Interfaces.FS.IVertXCrypto
        {
            IVertXEncryption _secureCrypto;
            byte[] encryptionKey;
            public string Seed { get; set; }


            public VertXCrypto(string seed)
            {
                Seed = seed;
            }

            public async Task Init(string message)
            {

                var configuration = Lantedor.Configuration.GlobalConfigurationManager.GetConfigurationSection<Lantedor.Sentinel.Common.Config.Settings.AccessControlVertXSettings>("AccessManager");
                // The domain name is the configured EncryptionDomain wrapped in slashes, so a
                // domain Foo becomes /Foo/.
                var domainName = $"/{configuration.EncryptionDomain}/";

                var domainProxy = Lantedor.ServiceModel.Publishing.Core.GlobalServiceHost.ServicePortal.CreateServiceDomainProxy(domainName);

                _secureCrypto = domainProxy.CreateServiceProxy<IVertXEncryption>("VertXEncryptionService");

                // The key depends on both the message and Seed and is fetched only here. Changing
                // Seed afterwards leaves encryptionKey unchanged until Init runs again.
                encryptionKey = await _secureCrypto.GetKeyAsync(message, Seed);
            }

            /// <summary>
            /// Both directions send the bytes and the stored key to the same service proxy; nothing
            /// is computed locally.
            /// </summary>
            public async Task<byte[]> Decrypt(byte[] message)
            {
                return await _secureCrypto.DecryptAsync(message, encryptionKey);
            }

            public async Task<byte[]> Encrypt(byte[] message)
            {
                return await _secureCrypto.EncryptAsync(message, encryptionKey);
            }
        }

        /// <summary>
        /// Identity crypto for ports other than 4050. Encrypt and Decrypt return the same array as
        /// an already completed task, and Init does nothing, so the client works on the raw bytes.
        /// </summary>
        public class VertXSSLCrypto : Interfaces.FS.IVertXCrypto
        {
            public Task<byte[]> Decrypt(byte[] message)
            {
                return Task.FromResult(message);
            }

            public Task<byte[]> Encrypt(byte[] message)
            {
                return Task.FromResult(message);
            }

            public Task Init(string value)
            {
                return Task.CompletedTask;
            }
        }

        #region Constructor/Destructor

        /// <summary>
        /// The try covers the steps whose failure is traced with the unit id and then rethrown. The
        /// API wrapper comes first because the configuration manager takes it as an argument. The
        /// logger comes after the configuration manager because its MAC address provider is
        /// ConfigManager.VertXManager cast to IMacAddressProvider; that cast throws if the type
        /// does not implement the interface.
        /// </summary>
        public Extension(
            IDatastoreProxy proxy,
            IAccessControlDataModel dataModel,
            Descriptor oDescriptor,
            IOutPortOfExtensionEvents eventTarget,
            string creationSource)
        : base(proxy, dataModel, oDescriptor, eventTarget, creationSource)
        {
            try
            {
                m_oVertXManager = new VertXApiWrapper(this);
                m_oConfigManager = new Api.Configurations.ConfigurationManager(s_cardBuilder, m_oVertXManager, this, Proxy, DataModel);
                Logger = EtwLog.LogManager.CreateInstanceLogger<VertXLogger>(this, "VertXExtension", VertXLogger.Log, (EtwLog.IMacAddressProvider)ConfigManager.VertXManager);
                SubscribeVertXApiWrapper();
            }
            catch (Exception exception)
            {
                // Falls back to an empty id when the descriptor or its UniqueID is null, so
                // building the trace message cannot itself throw a null reference.
                string szUniqueId = oDescriptor == null || oDescriptor.UniqueID == null ? string.Empty : oDescriptor.UniqueID;
                OnTrace(string.Format("Creation of VertX extension {0} failed: {1}", szUniqueId, exception));
                throw;
            }

            // This call is outside the try, so a failure here propagates without the creation
            // trace.
            SubscribeConfigurationManager();

            // Initial connection info built from the stored descriptor on port CommandPort.
            // ConnectAsync replaces it with the caller's info before any connection is opened.
            m_oConnectionInfo = new VertXExtensionConnectionInfo(
                new IPEndPoint(CurrentDescriptor.StaticIPAddress, CommandPort),
                CurrentDescriptor.Username,
                CurrentDescriptor.WebAdminPassword,
                CurrentDescriptor.SharedSeed,
                CurrentDescriptor.TranslatedHostAddress,
                CurrentDescriptor.SecureMode);

            // Props passes this extension to AlarmProcessorActor's constructor and runs the actor
            // on vertx-forkjoin-dispatcher, which must exist in the actor system's configuration.
            var props = Akka.Actor.Props.Create(typeof(AlarmProcessorActor), this).WithDispatcher("vertx-forkjoin-dispatcher");
            // The name joins a new Guid with the unit IP. Several extensions for the same address
            // therefore never collide on an actor name, which must be unique among siblings.
            alarmProcessor = VertXActorSystem.ActorOf(props, $"{Guid.NewGuid()}{CurrentDescriptor.StaticIPAddress.ToString()}");
        }


        /// <summary>
        /// IsDisposed is set first, so a second call, and any handler that checks the flag, returns
        /// early. Most teardown steps are wrapped one by one, so a failure is traced and the later
        /// steps still run. The logger is swapped out last so every step can still trace.
        /// base.Dispose runs on every call, including repeated ones.
        /// </summary>
        protected override void Dispose(bool fDisposing)
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                m_fIsConnected = false;

                Logger.TraceDebug(new TraceEntry
                {
                    Message = "Dispose: Disposing of the extension " + CurrentDescriptor.Nickname,
                    DetailedMessage = Environment.StackTrace
                });

                if (fDisposing)
                {
                    m_objThreadPool?.Dispose(2000);
                    ExtensionManager.Instance.UnregisterExtension(this);

                    try
                    {
                        if (m_oConfigManager != null)
                        {
                            Logger.TraceDebug("Extension: dispose: UnsubscribeConfigurationManager");
                            UnsubscribeConfigurationManager();
                            m_oConfigManager.Dispose();
                        }
                    }
                    catch (Exception e)
                    {
                        OnTrace(e.ToString());
                    }
                    try
                    {
                        if (m_oTamperDebounceOnTaskRestart != null)
                        {
                            Logger.TraceDebug("Extension: dispose: m_oTamperDebounceOnTaskRestart.Dispose");
                            m_oTamperDebounceOnTaskRestart.Dispose();
                            m_oTamperDebounceOnTaskRestart = null;
                        }
                    }
                    catch (Exception e)
                    {
                        OnTrace(e.ToString());
                    }
                    try
                    {
                        if (m_oVertXManager != null)
                        {
                            Logger.TraceDebug("Extension: dispose: UnsubscribeVertXApiWrapper");
                            UnsubscribeVertXApiWrapper();
                            m_oVertXManager.Dispose();
                            m_oVertXManager = null;
                        }
                    }
                    catch (Exception e)
                    {
                        OnTrace(e.ToString());
                    }
                    try
                    {
                        Logger.TraceDebug("Extension: dispose: commClient.Dispose");
                        m_commClientWrapper?.Dispose(); 
                        m_commClientWrapper = null;
                    }
                    catch (Exception e)
                    {
                        OnTrace(e.ToString());
                    }
                    try
                    {
                        Logger.TraceDebug("Extension: dispose: m_eventOfflineLogProcessed.Close");
                        // Setting the event before closing it releases any thread still waiting
                        // for offline log processing, so no waiter is left blocked on a closed
                        // handle.
                        m_eventOfflineLogProcessed.Set();
                        m_eventOfflineLogProcessed.Close();
                    }
                    catch (Exception e)
                    {
                        OnTrace(e.ToString());
                    }
                    try
                    {
                        Logger.TraceDebug("Extension: dispose: UnsubscribeTaskManager");
                        UnsubscribeTaskManager();
                    }
                    catch (Exception e)
                    {
                        OnTrace(e.ToString());
                    }
                    try
                    {
                        // The DHCP discovery event may never have been created; a failure to close
                        // it is only traced.
                        m_oDhcpDiscoEvent?.Close();
                    }
                    catch (Exception e)
                    {
                        Logger.TraceDebug(e.ToString());
                    }
                    if (m_oEEPROM != null)
                    {
                        Logger.TraceDebug("Extension: dispose: m_oEEPROM.Dispose");
                        m_oEEPROM.Dispose();
                        m_oEEPROM = null;
                    }

                    try
                    {
                        // GracefulStop sends a poison pill, so alarms already queued ahead of it
                        // are still handled, and it waits up to two seconds. Wait blocks the
                        // disposing thread for that time.
                        GracefulStopSupport.GracefulStop(alarmProcessor, TimeSpan.FromSeconds(2)).Wait();
                    }
                    catch (Exception e)
                    {
                        Logger.TraceDebug($"Error while gracefully stopping the agent, {e}");
                    }

                    try
                    {
                        // Stop follows in case the graceful stop timed out or failed. The field is
                        // cleared afterwards.
                        VertXActorSystem.Stop(alarmProcessor);
                        alarmProcessor = null;
                    }
                    catch (Exception e)
                    {
                        Logger.TraceDebug($"Error while stopping the agent, {e}");
                        
                    }

                    try
                    {
                        Logger.TraceDebug("Extension: dispose: InputExtensions");
                        if (m_arrInputs != null)
                        {

                            // Iterates over a copy, so changes to the collection while inputs are
                            // being disposed cannot break the enumeration.
                            foreach (VertXInputExtension input in m_arrInputs.ToArray())
                            {
                                input.Dispose();
                            }
                            m_arrInputs = null;
                        }
                        if (m_hardwareTamperInputs != null)
                        {
                            foreach (VertXInputExtension input in m_hardwareTamperInputs.ToArray())
                            {
                                input.Dispose();
                            }
                            // This collection is cleared rather than set to null, unlike the other
                            // extension collections.
                            m_hardwareTamperInputs.Clear();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.TraceDebug($"Error while disposing the input extensions, {e}");
                    }
                    try
                    {
                        Logger.TraceDebug("Extension: dispose: OutputExtensions");
                        if (m_arrOutputs != null)
                        {
                            foreach (OutputExtension output in m_arrOutputs.ToArray())
                            {
                                output.Dispose();
                            }
                            m_arrOutputs = null;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.TraceDebug($"Error while disposing the output extensions, {e}");
                    }
                    try
                    {
                        Logger.TraceDebug("Extension: dispose: ReaderExtensions");
                        if (m_arrReaders != null)
                        {
                            foreach (ReaderExtension reader in m_arrReaders.ToArray())
                            {
                                reader.Dispose();
                            }
                            m_arrReaders = null;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.TraceDebug($"Error while disposing the reader extensions, {e}");
                    }
                    try
                    {
                        Logger.TraceDebug("Extension: dispose: unsubscribing entity invalidates");
                        // Undoes the subscription made at the end of a successful ConnectAsync.
                        Proxy.EntityManager.EntityInvalidated -= EntityManager_DeviceInvalidated;
                    }
                    catch (Exception e)
                    {
                        Logger.TraceDebug($"Error while unsubscribing entity invalidates, {e}");
                    }
                    // The logger is replaced by NullLogger before the old one is disposed. Any
                    // trace issued during or after disposal then goes nowhere instead of to a
                    // disposed logger.
                    var dispose = (IDisposable)Logger;
                    Logger = EtwLog.LogManager.NullLogger;
                    dispose?.Dispose();
                }
            }
            base.Dispose(fDisposing);
        }

        #endregion Constructor/Destructor

        #region Communication

        /// <summary>
        /// Runs at the end of OnWorkflowCompleted. The UTC time is cut to whole seconds, so
        /// 12:30:45.678 is stored as 12:30:45, and it is recorded even when the extension is
        /// already disposed. Only the first call per connection resets zones, requests the full
        /// offline sync when the local file cache was just created, and registers the extension.
        /// Every call made while not disposed completes the connection result.
        /// </summary>
        private void OnConnected()
        {
            var now = DateTime.UtcNow;
            m_unitConnectedDateTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc);
            if (IsDisposed)
                return;

            Logger.TraceDebug("OnConnected");
            if (!IsDisposed)
            {
                if (!m_fIsConnected)
                {
                    m_fIsConnected = true;
                    ResetZonesStates();
                    // The flag is cleared right after the request, so the full reload is asked for
                    // only once for each newly created cache.
                    if (ConfigManager.FileCache.LocalFilePathCreated)
                    {
                        RaiseOfflineSynchronizationRequest(
                            OfflineSynchronizationOperationType.ReloadDatabase |
                            OfflineSynchronizationOperationType.SendOrientationAndLanguageSettings |
                            OfflineSynchronizationOperationType.UpdateScheduleConfiguration |
                            OfflineSynchronizationOperationType.UpdateDateTimeSettings |
                            OfflineSynchronizationOperationType.UpdateNetworkSettings |
                            OfflineSynchronizationOperationType.UpdateInputDescriptors |
                            OfflineSynchronizationOperationType.UpdateOutputDescriptors |
                            OfflineSynchronizationOperationType.UpdateReaderDescriptors |
                            OfflineSynchronizationOperationType.UpdateNetworkLink |
                            OfflineSynchronizationOperationType.UpdateKeypadLocal |
                            OfflineSynchronizationOperationType.KeepAlive |
                            OfflineSynchronizationOperationType.SendConfigMessages |
                            OfflineSynchronizationOperationType.UpdateIOLinks |
                            OfflineSynchronizationOperationType.UpdateTamperConfiguration |
                            OfflineSynchronizationOperationType.UpdateOutputPorts |
                            OfflineSynchronizationOperationType.UpdateWebServerSettings |
                            OfflineSynchronizationOperationType.UpdateLockdownState |
                            OfflineSynchronizationOperationType.UpdateStandAloneReaderTable);
                        ConfigManager.FileCache.LocalFilePathCreated = false;
                    }
                    // This registration pairs with the unregistration in RaiseDisconnected and
                    // Dispose.
                    ExtensionManager.Instance.RegisterExtension(this);
                }


                // Completing m_connectionResult here is what lets the awaiting ConnectAsync return
                // Connected.
                m_connectionResult.SetResult(new ExtensionConnectionResult.Connected());
            }
        }


        /// <summary>
        /// A message counts as an access request only while it is less than five seconds old. A
        /// message stamped 10:00:00 qualifies until 10:00:04.999. A message stamped in the future
        /// has a negative age and also qualifies.
        /// </summary>
        protected override bool ShouldBeProcessedAsAccessRequest(EventLogMessage oMsg)
        {
            return DateTime.UtcNow.Subtract(oMsg.MessageTime).TotalSeconds < 5;
        }


        /// <summary>
        /// Entry point from AlarmProcessorActor. The raw alarm is parsed against the descriptor's
        /// readers. Live events go to the base handler and bump the alarm counter; everything else
        /// is queued as an offline log. Any exception is traced and swallowed, so the actor goes on
        /// handling later alarms and the failure never reaches its supervisor.
        /// </summary>
        protected void OnAlarmReceived(Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS.Alarm alarm)
        {
            try
            {
                EventLogMessage messageReceived = EventLogMessage.Build(alarm, CurrentDescriptor.Readers);

                if (IsOnlineEvent(messageReceived))
                {
                    AlarmCounterSecureMode?.Increment();
                    OnAlarmReceived(messageReceived);
                }
                else
                {
                    // ProcessOfflineLogs reads this timestamp in its quiet-period loop, so each
                    // offline alarm pushes the end of that wait further out.
                    m_dateLastAlarmReceivedForOfflineEventsProcessing = DateTime.UtcNow;
                    OfflineLogReceived(messageReceived);
                }
            }
            catch (Exception exception)
            {
                Logger.TraceInformation("Error while processing alarm " + alarm.Data + " " + Environment.NewLine + " " + exception.ToString());
            }
        }

        /// <summary>
        /// Tracks only enrollment: Connecting from the start of ConnectAsync, Idle after it
        /// succeeds, Disconnected after it fails. RaiseDisconnected checks it to turn a drop during
        /// enrollment into a creation failure.
        /// </summary>
        enum ExtensionState
        {
            Idle,
            Connecting,
            Disconnected,
        }

        ExtensionState State = ExtensionState.Idle;

        /// <summary>
        /// A drop while Connecting is reported as a DeviceDisconnected creation failure and faults
        /// the connection result, even when the extension is already disposed. Otherwise the method
        /// resets the offline-log event, unregisters the extension, notifies the base and disposes
        /// the client. Exceptions are swallowed and traced only while not disposed, because after
        /// disposal the logger is a null logger.
        /// </summary>
        public override void RaiseDisconnected(string message)
        {
            try
            {
                if (this.State == ExtensionState.Connecting)
                {
                    OnCreationFailure(VertXManualEnrollmentErrors.DeviceDisconnected);
                    OnError(message);
                }

                if (IsDisposed)
                    return;
                Logger.TraceDebug("RaiseDisconnected. Reason: " + message);
                // Resetting the event makes anything waiting for offline log processing block
                // again until ProcessOfflineLogs sets it on the next connection.
                m_eventOfflineLogProcessed.Reset();
                m_fIsConnected = false;
                // The null-conditional call tolerates a missing extension manager instance during
                // shutdown.
                ExtensionManager.Instance?.UnregisterExtension(this);
                base.RaiseDisconnected(message);
                CommunicationClient?.Dispose();
            }
            catch (Exception exception)
            {
                if (!IsDisposed)
                    Logger.TraceDebug($"An exception occurred while disconnecting: {exception}");
            }
        }


        /// <summary>
        /// Traces the error, resets the offline-log event and faults the pending connection result,
        /// so the awaiting ConnectAsync sees the failure.
        /// </summary>
        protected void OnError(string sMessage)
        {
            Logger.TraceInformation("Error: " + sMessage);
            m_eventOfflineLogProcessed.Reset();
            m_connectionResult.TrySetException(new Exception("Error: " + sMessage));
        }

        #endregion

        #region IDevice

        /// <summary>
        /// Gets the status of a cardholder on the unit.
        /// </summary>
        /// <returns></returns>
        public override string GetCardholderStatus(uint uniqueId)
        {
            return VertXApi.GetCardholderStatus(this, uniqueId);
        }

        #endregion

        #region IBaseExtension

        /// <summary>
        /// Only a status of exactly 1 is passed on as true; any other value counts as false.
        /// </summary>
        public override void OnInterfaceStatusUpdated(InterfaceStatusEventLogMessage interfaceStatus)
        {
            m_oVertXManager.OnInterfaceStatusUpdated(interfaceStatus.InterfaceId, interfaceStatus.Status == 1);
        }

        public override void OnTaskRestarted(GatewayTask task)
        {
            m_oVertXManager.OnTaskRestarted(task);
        }
        #endregion

        #region Initialization Workflow

        /// <summary>
        /// Runs the initialization workflow once the channel is up. It loads the database
        /// configuration (any failure becomes AccessManagerError), builds and subscribes a new
        /// workflow, and stops the watchdog. It then runs Start synchronously with the discovery
        /// and interface-update flags that ConnectAsync set, finishes with OnWorkflowCompleted and
        /// restarts the watchdog. An exception from Start or OnWorkflowCompleted propagates before
        /// StartWatchDogAsync runs.
        /// </summary>
        public async Task OnVertXConnected(CancellationToken token)
        {
            Logger.TraceDebug("IC: VertxConn: Start");
            if (ConfigManager == null)
            {
                Logger.TraceDebug("OnVertXConnected: BAD: ConfigManager is null. Is this Extension already disposed? {0}", IsDisposed);
            }
            // Gives the configuration manager the extension's current proxy before any
            // configuration is read.
            ConfigManager.Proxy = this.Proxy;
            try
            {
                await ConfigManager.DatabaseConfig.RetrieveConfigAsync(token);
            }
            catch (Exception e)
            {
                throw new VertxConnectionException(VertXManualEnrollmentErrors.AccessManagerError, e.Message);
            }

            m_oWorkflow = new Workflows.InitializationWorkflow(ConfigManager);
            SubscribeInitializationWorkflow();
            OnTrace("Starting initialization workflow");
            OnInitializing(true, 0);
            await CommunicationClient.StopWatchDogAsync(token);
            m_oWorkflow.Start(OnInitializing, m_shouldTriggerDiscovery, m_PostFwUpgradeOperationRequirements.InterfaceUpdate);
            
            // Runs on the same thread right after Start returns, so initialization must be
            // complete by then.
            OnWorkflowCompleted();
            await CommunicationClient.StartWatchDogAsync(token);
        }

        /// <summary>
        /// Handler for the wrapper's ConnectionError event. It reports the code as a creation
        /// failure and faults the pending connection result.
        /// </summary>
        private void OnVertXConnectionError(VertXManualEnrollmentErrors eErrorCode)
        {

            OnCreationFailure(eErrorCode);
            OnError($"Failed to connect (error: {eErrorCode})");

        }

        /// <summary>
        /// Finishes initialization. It detaches the workflow, copies the encryption flag and
        /// updates the stored network info. It then builds the EEPROM manager, validates every
        /// interface board, and checks the link twice before calling OnConnected. Every failure
        /// here is thrown as a VertxConnectionException out through OnVertXConnected.
        /// </summary>
        private void OnWorkflowCompleted()
        {
            UnsubscribeInitializationWorkflow();
            m_oWorkflow = null;
            OnInitializing(true, 0);
            CurrentDescriptor.IsEncrypted = ConfigManager.IsEncrypted;
            

            // When connecting a redundant unit, its IP might not have been set by the administrator and its MAC address might not have been known when queueing the pre-assigned unit.
            // At this point we are sure all the network settings of the unit are already set and it's safe to update the stored entity.
            // So now, we update the network information of the unit, replacing the dummy IP address assigned when queuing the pre-assigned unit and VertX single/dual reader config.
            if (VertxConfig.CanUpdateUnitNetworkInfo(CurrentDescriptor.MacAddressShort))
            {
                // The static IP is copied only when the unit is not on DHCP; the mask and gateway
                // are copied in both cases.
                CurrentDescriptor.IsDHCP = ConfigManager.NetConfig.IsDHCP;
                if (!CurrentDescriptor.IsDHCP)
                {
                    CurrentDescriptor.StaticIPAddress = ConfigManager.NetConfig.StaticIP;
                }
                CurrentDescriptor.NetMaskIP = ConfigManager.NetConfig.StaticNetMask;
                CurrentDescriptor.GatewayIP = ConfigManager.NetConfig.StaticGateway;
            }

            // Create the EEPROM manager
            m_oEEPROM = new EepromManager(this, m_lstInterfaces, CurrentDescriptor.IsEdgeEvo);

            // Update EEPROM values (load them into our copy of the descriptor) from the configured interface boards
            OnInitializing(true, 0);
            // Boards are validated in turn. The first board whose EEPROM values cannot be
            // refreshed stops the loop with EepromError, and the boards after it are not checked.
            foreach (var iface in m_lstInterfaces)
            {
                // Progress is reported per board, with the interface id as the message argument.
                OnInitializing(false, (int)LanguageRessources.STE_VERTX_VALIDATING_BOARD, iface.InterfaceID.ToString());
                if (!RefreshEEPROMValues(iface, CurrentDescriptor))
                    throw new VertxConnectionException(VertXManualEnrollmentErrors.EepromError, "At least one interface is not up to date");
            }

            // Double-check to make sure we're still connected after all this commotion
            if (!IsConnected)
                throw new VertxConnectionException(VertXManualEnrollmentErrors.NetworkConnectionLost, "Network connection lost");

            OnInitializing(true, 0);

            // Checked again right before OnConnected, so a link lost during the progress report
            // never completes the connection as Connected.
            if (!IsConnected)
                throw new VertxConnectionException(VertXManualEnrollmentErrors.NetworkConnectionLost, "Network connection lost");
            OnConnected();

            // For elevator controller, unlock schedules are interacting with the io linker. When those unlock schedules are updated by AM,
            // the io linker needs to be updated just after if the current firmware doesn't have inactive on ELBETO schedule updates.

            RequestIOLinkerRestartTaskIfElevatorHasUnlockSchedules(Proxy, ProxyUnit);
        }

        /// <summary>
        /// Applies the gateway discovery: maps the discovered devices onto interfaces and rebuilds
        /// the input, output and reader extensions. Clearing InterfaceDiscoveryRequired means the
        /// next ConnectAsync forces discovery only when the firmware version is unknown or an
        /// upgrade requires it.
        /// </summary>
        private void OnWorkflowGatewayDiscovered(object sender, DiscoverGatewayEventArgs e)
        {
            OnInitializing(true, (int)LanguageRessources.STE_VERTX_APPLYING_DISCOVERY_RESULTS);
            MapDevicesToInterfaces(CurrentDescriptor, e);
            SetupInputExtensions();
            SetupOutputExtensions();
            SetupReaderExtensions();
            CurrentDescriptor.InterfaceDiscoveryRequired = false;
            OnInitializing(true, (int)LanguageRessources.STE_VERTX_APPLYING_DISCOVERY_RESULTS_FINISHED);
        }

        /// <summary>
        /// Rebuilds the reader list from the controller type while holding a lock on the
        /// descriptor. eIBSHC1 gives one reader at address 0; eIBSHC2 and eIBSHC3 give two, at
        /// addresses 0 and 1, all on interface 0. Any other controller type leaves readers null,
        /// and that null is stored.
        /// </summary>
        private void OnWorkflowReadersDiscovered()
        {
            OnInitializing(true, (int)LanguageRessources.STE_VERTX_UPDATING_READERS_DESCRIPTORS);
            ReaderDescriptor[] readers = null;

            lock (CurrentDescriptor)
            {
                switch (ConfigManager.ControllerType)
                {
                    case Common.Enumerations.BoardType.eIBSHC1:
                        readers = new ReaderDescriptor[1];
                        readers[0] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, (byte)0, (byte)0, ConfigManager.ControllerType);
                        break;
                    case Common.Enumerations.BoardType.eIBSHC3:
                        readers = new ReaderDescriptor[2];
                        readers[0] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, (byte)0, (byte)0, ConfigManager.ControllerType);
                        readers[1] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, (byte)0, (byte)1, ConfigManager.ControllerType);
                        break;
                    case Common.Enumerations.BoardType.eIBSHC2:
                        readers = new ReaderDescriptor[2];
                        readers[0] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, (byte)0, (byte)0, ConfigManager.ControllerType);
                        readers[1] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, (byte)0, (byte)1, ConfigManager.ControllerType);
                        break;
                    // Creates one pair of eIBSIB16A readers per AcrelInterfaceBoard interface.
                    // Boards 2 and 5 give (2,0), (2,1), (5,0) and (5,1): four readers in board
                    // order.
                    case Common.Enumerations.BoardType.V1000:
                        //Find all readers connected to board IB16A
                        var interfaceList = m_lstInterfaces.Where(x => x.BoardType == Common.Enumerations.BoardType.AcrelInterfaceBoard).Select(x => x.InterfaceID).ToList();
                        readers = new ReaderDescriptor[interfaceList.Count * 2];

                        int index = 0;
                        foreach (var interfaceId in interfaceList)
                        {
                            readers[index++] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, (byte)interfaceId, (byte)0, Common.Enumerations.BoardType.eIBSIB16A);
                            readers[index++] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, (byte)interfaceId, (byte)1, Common.Enumerations.BoardType.eIBSIB16A);
                        }
                        break;
                }

                // The array is stored and the reader states are refreshed inside the lock, so no
                // other code that locks the descriptor sees the new array before the states are
                // updated.
                CurrentDescriptor.Readers = readers;
                UpdateConfiguredReaderStates();
                OnInitializing(true, (int)LanguageRessources.STE_VERTX_UPDATING_READERS_DESCRIPTORS_DONE);
            }
        }

        /// <summary>
        /// Handles the IOLinker corruption event by replacing every schedule with an empty array
        /// and saving the store.
        /// </summary>
        private void OnIOLinkerIsCorrupted(object sender, EventArgs e)
        {

            Logger.TraceDebug("Found issues with the schedules.  Clearing everything and starting over.");
            ConfigManager.InMemoryStore.Schedules = new ScheduleDescriptions[0];
            ConfigManager.InMemoryStore.Save();
        }

        /// <summary>
        /// The handler is attached only when both the manager and its IOLinker configuration exist.
        /// UnsubscribeConfigurationManager applies the same test.
        /// </summary>
        private void SubscribeConfigurationManager()
        {
            if (m_oConfigManager != null && m_oConfigManager.IOLinkerConfig != null)
            {
                m_oConfigManager.IOLinkerConfig.IsCorrupted += OnIOLinkerIsCorrupted;
            }
        }

        private void UnsubscribeConfigurationManager()
        {
            if (m_oConfigManager != null && m_oConfigManager.IOLinkerConfig != null)
            {
                m_oConfigManager.IOLinkerConfig.IsCorrupted -= OnIOLinkerIsCorrupted;
            }
        }

        /// <summary>
        /// A new workflow is built on each OnVertXConnected call, and OnWorkflowCompleted detaches
        /// these handlers before dropping it.
        /// </summary>
        private void SubscribeInitializationWorkflow()
        {
            m_oWorkflow.GatewayDiscovered += OnWorkflowGatewayDiscovered;
            m_oWorkflow.ReadersDiscovered += OnWorkflowReadersDiscovered;
        }

        private void UnsubscribeInitializationWorkflow()
        {
            m_oWorkflow.GatewayDiscovered -= OnWorkflowGatewayDiscovered;
            m_oWorkflow.ReadersDiscovered -= OnWorkflowReadersDiscovered;
        }

        /// <summary>
        /// Both of these calls do nothing until VertXTaskManager has been read at least once.
        /// </summary>
        private void SubscribeTaskManager()
        {
            if (m_vertxTaskManager != null)
            {
                m_vertxTaskManager.OnTaskStarted += m_oVertXManager_OnTaskStarted;
            }
        }

        private void UnsubscribeTaskManager()
        {
            if (m_vertxTaskManager != null)
            {
                m_vertxTaskManager.OnTaskStarted -= m_oVertXManager_OnTaskStarted;
            }
        }
        /// <summary>
        /// Attached in the constructor and detached in Dispose. While attached, a connection error
        /// from the wrapper fails enrollment through OnVertXConnectionError.
        /// </summary>
        private void SubscribeVertXApiWrapper()
        {
            if (m_oVertXManager != null)
            {
                m_oVertXManager.ConnectionError += OnVertXConnectionError;
            }
        }

        private void UnsubscribeVertXApiWrapper()
        {
            if (m_oVertXManager != null)
            {
                m_oVertXManager.ConnectionError -= OnVertXConnectionError;
            }
        }

        #endregion

        #region Commands

        // Set the outputs functions
        public override int SetCommandOutputFunction(int nTarget, int nFunctionCode, int nState, CallType callType = CallType.NonCascading)
        {
            return VertXApi.CmdOutputFunction(this, nTarget, nFunctionCode, nState, callType);
        }

        // Request the reader to display the Flashing Pin screen.
        // The user has the burden of validating the pin.
        public override void RequestPIN(int interfaceId, int readerAddress, TimeSpan timeout)
        {
            VertXApi.RequestPin(this, interfaceId, readerAddress, timeout);
        }

        public override Version GetFirmwareVersion()
        {
            return ConfigManager.GetFirmwareVersion();
        }

        /// <summary>
        /// Reads the supplemental configuration and takes the first text matching Version= followed
        /// by four dotted numbers; ...Version=3.5.2.1467... gives 3.5.2.1467. Text with fewer
        /// parts, such as Version=3.5.2, does not match and yields 0.0.0.0. ConnectAsync compares
        /// the result with the OPIN over TLS minimum.
        /// </summary>
        public System.Version GetFirmwareVersionFromPortal(IPAddress ip, string password)
        {
            var configStr = VertxSetupAccessor.getSupplementalConfiguration(ip.ToString(), password);
            var regex = new Regex(@"Version=(\d+\.)(\d+\.)(\d+\.)(\d+)");
            if (regex.IsMatch(configStr))
            {
                return System.Version.Parse(regex.Match(configStr).Value.Trim().Replace("Version=",""));
            }
            return new System.Version(0, 0, 0, 0);
        }

        public override int SetLocalRelayTimer(int nRelayID, int nPeriodInMs)
        {
            return m_oVertXManager.SetLocalRelayTimer(nRelayID, nPeriodInMs);
        }

        public override void SetAutoUnlockSchedule(IDatastoreProxy oProxy, VoidDelegate<IOutputExtension, bool> pfCallback, List<Guid> lstCoverages, List<Guid> lstExceptionCoverages, IDoorAutoUnlockOverride autoUnlockOverride, OutputExtension oOutputExtension)
        {
            ConfigManager.SetAutoUnlockSchedule(oProxy, pfCallback, lstCoverages, lstExceptionCoverages, autoUnlockOverride, oOutputExtension);
        }

        public override void ClearUnlockSchedule(VoidDelegate<IOutputExtension, bool> pfCallback, OutputExtension oOutputExtension)
        {
            ConfigManager.ClearUnlockSchedule(pfCallback, oOutputExtension);
        }

        public override uint GetMaintenanceModeLogicalId(uint interfaceId, uint outputIndex)
        {
            return ConfigManager.Extension.VertxUniqueIdProvider.GetMaintenanceModeLogicalId(interfaceId, outputIndex);
        }

        public override int SetLogicalInput(uint logicalInput, bool isSet)
        {
            return VertXApi.SetLogicalInputEx(this, logicalInput, isSet);
        }

        /// <summary>
        /// Starts a firmware upgrade using the specified firmware file stream
        /// </summary>
        /// <param name="slocalFile">Stream of the firmware file</param>
        /// <param name="upgradeDownstreamDevices">If true, also upgrade interfaces with outdated firmware that are connected to the gateway. If false, just the gateway is getting upgraded.</param>
        /// <returns>The result of the upgrade</returns>
        public override FirmwareUpgradeResult StartFirmwareUpgrade(Stream slocalFile, bool upgradeDownstreamDevices)
        {
            // Runs the upgrade under IOLinkerModificationLock, so anything else that takes that
            // lock waits until the upgrade ends. It first fetches the web config, only to fail
            // early on bad credentials. It then sets the post-upgrade operations, transfers the
            // file and installs it. Each failing step raises FirmwareUpgradeFailed and returns its
            // error code instead of throwing.
            lock (ConfigManager.IOLinkerModificationLock)
            {
                OnTrace("Starting firmware upgrade process.");
                RaiseFirmwareUpgradeStarted(DateTime.UtcNow);

                try
                {
                    VertxSetupAccessor.tryGetElbetoConfig(ValidationCallback, CurrentDescriptor.StaticIP, CurrentDescriptor.WebAdminPassword);

                    // Called before the transfer. ConnectAsync calls it again with all false once
                    // it has handled the post-upgrade requirements.
                    TogglePostUpgradeOperations(true, upgradeDownstreamDevices, true);

                    if (!TryTransferFirmwareFile(slocalFile, out UpgradeErrorDetails errorCode))
                    {
                        RaiseFirmwareUpgradeFailed(DateTime.UtcNow, "Transferring firmware file failed");
                        return new FirmwareUpgradeResult { Success = false, ErrorMessage = errorCode };
                    }

                    if (!TryInstallFirmware(out errorCode))
                    {
                        RaiseFirmwareUpgradeFailed(DateTime.UtcNow, "Installing firmware failed");
                        return new FirmwareUpgradeResult { Success = false, ErrorMessage = errorCode };
                    }

                    OnTrace("Firmware upgraded successfully.");
                    RaiseFirmwareUpgradeSucceeded(DateTime.UtcNow, "n/a", "n/a");

                    return new FirmwareUpgradeResult { Success = true, ErrorMessage = errorCode };
                }
                catch (Exception exception)
                {
                    // A WebException whose message contains 401 is reported as InvalidAdmin. Every
                    // other exception, including a transfer or install step that throws, becomes
                    // Unknown.
                    if (exception is WebException && exception.Message.Contains("401"))
                    {
                        OnTrace($"Error: Failed to upgrade firmware: invalid admin password.");
                        RaiseFirmwareUpgradeFailed(DateTime.UtcNow, exception.Message);
                        return new FirmwareUpgradeResult { Success = false, ErrorMessage = UpgradeErrorDetails.InvalidAdmin };
                    }

                    OnTrace($"Firmware upgrade process encountered an exception. Details: {exception}");
                    RaiseFirmwareUpgradeFailed(DateTime.UtcNow, exception.Message);
                    return new FirmwareUpgradeResult { Success = false, ErrorMessage = UpgradeErrorDetails.Unknown };
                }
            }
        }

        /// <summary>
        /// Deletes any file at the fixed transfer path first, then uploads the stream there. A
        /// false upload result maps to TransferFiles.
        /// </summary>
        private bool TryTransferFirmwareFile(Stream sLocalFile, out UpgradeErrorDetails errorCode)
        {
            errorCode = UpgradeErrorDetails.Success;
            string tempUpgradeFilePath = "/mnt/transfer/update.rpm";

            OnTrace("Cleaning up transfer folder...");
            CommunicationClient.DeleteFile(tempUpgradeFilePath);

            OnTrace("Transferring firmware file...");
            bool uploadResult = CommunicationClient.UploadFileStream(tempUpgradeFilePath, sLocalFile);
            OnTrace("Finished transferring firmware file...");

            if (!uploadResult)
            {
                OnTrace($"Firmware file transfer encountered an exception. Error code: {uploadResult}");
                errorCode = UpgradeErrorDetails.TransferFiles;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the pinned HTTPS key and the OPIN TLS certificate before installing, and
        /// publishes the descriptor. After that, ValidationCallback pins whatever key the unit
        /// presents next, and the next ConnectAsync on port 4433 generates and uploads a fresh key
        /// pair. A nonzero return from FirmwareUpdate maps to Install.
        /// </summary>
        private bool TryInstallFirmware(out UpgradeErrorDetails errorCode)
        {
            errorCode = UpgradeErrorDetails.Success;
            OnTrace("Installing firmware...");
            CurrentDescriptor.CertificateID = "";
            CurrentDescriptor.OpinTlsCertificate = "";
            RaiseExtensionDescriptorUpdated();

            int ret = VertXWrapper.FirmwareUpdate(FirmwareUpgradeCommand.InstallAndChangeover);
            if (ret != 0)
            {
                OnTrace($"Installing firmware failed. Error code: {ret}");
                errorCode = UpgradeErrorDetails.Install;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns an empty list unless the unit is in secure mode. A warning is added when Http,
        /// Api or OpinOverTls is set, naming the enabled protocols without AdminAccessDisabled. A
        /// second warning is added when AdminAccessDisabled is absent. Protocols None give only the
        /// second warning; Http with AdminAccessDisabled gives only the first.
        /// </summary>
        public override UnitHealthReport GetUnitHealthReport()
        {
            UnitHealthReport unitHealthReport = new UnitHealthReport();
            List<UnitHealthReport.VerificationResultItem> items = new List<UnitHealthReport.VerificationResultItem>();
            unitHealthReport.VerificationResults = items;

            if (!CurrentDescriptor.SecureMode)
            {
                return unitHealthReport;
            }
            CommunicationProtocols unitProtocols = CurrentDescriptor.EnabledCommunicationProtocols;

            bool encryptedProtocolsEnabled = unitProtocols.HasFlag(CommunicationProtocols.Http) ||
                                             unitProtocols.HasFlag(CommunicationProtocols.Api) ||
                                             unitProtocols.HasFlag(CommunicationProtocols.OpinOverTls);

            bool adminAccessDisabled = unitProtocols.HasFlag(CommunicationProtocols.AdminAccessDisabled);


            if (encryptedProtocolsEnabled)
            {
                // Masks out AdminAccessDisabled so that only protocols appear in the message.
                CommunicationProtocols subtracted = unitProtocols & ~CommunicationProtocols.AdminAccessDisabled;

                UnitHealthReport.VerificationResultItem verificationResultItem = new UnitHealthReport.VerificationResultItem(
                   DateTime.UtcNow, UnitHealthReport.VerificationResultItem.VerificationResult.Warning,
                   string.Format(TLanguage.GetString((int)LanguageRessources.STE_VERTX_ENCRYPTED_PROTOCOLS_DETECTED), subtracted.ToString()),
                   string.Format(TLanguage.GetString((int)LanguageRessources.STE_VERTX_ENCRYPTED_PROTOCOLS_DETECTED), subtracted.ToString()));
                items.Add(verificationResultItem);
            }

            if (!adminAccessDisabled)
            {
                UnitHealthReport.VerificationResultItem verificationResultItem = new UnitHealthReport.VerificationResultItem(
                   DateTime.UtcNow, UnitHealthReport.VerificationResultItem.VerificationResult.Warning,
                   TLanguage.GetString((int)LanguageRessources.STE_VERTX_ADMIN_ACCESS_ENCRYPTED),
                   TLanguage.GetString((int)LanguageRessources.STE_VERTX_ADMIN_ACCESS_ENCRYPTED));

                items.Add(verificationResultItem);
            }

            return unitHealthReport;
        }

        /// <summary>
        /// Applies new settings XML. It parses the XML into a throwaway descriptor and compares it
        /// with AppliedDescriptor to decide whether EEPROM values must be committed and the
        /// connection closed. It then stores the XML in CurrentDescriptor and snapshots a new
        /// AppliedDescriptor. Nothing is sent to the unit directly; a connection-level change is
        /// applied by closing the connection. Always returns true.
        /// </summary>
        public override Task<bool> ApplySettingsAsync(IUnitConnectionInfo connectionInfo, string strXmlData, CancellationToken cancellationToken)
        {
            // Null or empty XML is rejected before anything is touched.
            Lantedor.Guard.ArgumentNotNullOrEmptyString(strXmlData, nameof(strXmlData));

            var strippedDescriptor = new Descriptor
            {
                XmlData = strXmlData
            };            

            if (Logger.IsDebugEnabled)
            {
                var sOld = m_boDiffer.Build(AppliedDescriptor.XmlDataWithoutUpdate);
                var sNew = m_boDiffer.Build(CurrentDescriptor.XmlDataWithoutUpdate);
                var diff = m_boDiffer.ComputeDiff(sOld, sNew);
                var changeList = diff as List<Change> ?? diff.ToList();

                var sb = new StringBuilder();
                if (diff != null && changeList.Any())
                {
                    foreach (var d in changeList)
                    {
                        sb.AppendLine(d.ToString());
                    }
                    Logger.TraceDebug(new TraceEntry { Message = $"VertX Extension applying the following {changeList.Count} changes...", DetailedMessage = sb.ToString() });
                }
                else
                {
                    Logger.TraceDebug(new TraceEntry { Message = $"VertX Extension applying no changes..." });
                }
            }

            bool fRestartNetwork = false;
            bool fRebootUnit = false;
            bool fRestartEEPROM = false;

            // With no AppliedDescriptor yet, nothing is compared and no flag is set, so only the
            // EEPROM check below can act.
            if (AppliedDescriptor != null)
            {
                AppliedDescriptor.MonitorACFailed = strippedDescriptor.MonitorACFailed;
                AppliedDescriptor.MonitorBatFailed = strippedDescriptor.MonitorBatFailed;
                AppliedDescriptor.ReaderImAlive = strippedDescriptor.ReaderImAlive;
                AppliedDescriptor.ReaderImAliveTimeout = strippedDescriptor.ReaderImAliveTimeout;
                if (AppliedDescriptor.WebAdminPassword != strippedDescriptor.WebAdminPassword ||
                    AppliedDescriptor.Username != strippedDescriptor.Username)
                {
                    Logger.TraceDebug("Missmatch WebAdminPassword or Username " + AppliedDescriptor.Username + " " + strippedDescriptor.Username);
                    AppliedDescriptor.WebAdminPassword = strippedDescriptor.WebAdminPassword;
                }
                // A change of secure mode forces both a network restart and an EEPROM restart, and
                // the EEPROM restart ends in CloseConnection.
                if (AppliedDescriptor.SecureMode != strippedDescriptor.SecureMode)
                {
                    Logger.TraceDebug($"Missmatch SecureMode {AppliedDescriptor.SecureMode} {strippedDescriptor.SecureMode}");
                    fRestartEEPROM = true;
                    AppliedDescriptor.SecureMode = strippedDescriptor.SecureMode;
                    fRestartNetwork = true;
                }
                if (AppliedDescriptor.IsDHCP == strippedDescriptor.IsDHCP && !strippedDescriptor.IsDHCP
                    && AppliedDescriptor.StaticIP != strippedDescriptor.StaticIP)
                {
                    fRestartNetwork = true;
                }
                // A different translated host address closes the connection through the
                // EEPROM-restart flag, without touching VertXConnectionInfo.
                if (AppliedDescriptor.TranslatedHostAddress != strippedDescriptor.TranslatedHostAddress)
                {
                    fRestartEEPROM = true;
                }
                if (AppliedDescriptor.ReaderImAlive != strippedDescriptor.ReaderImAlive)
                {
                    Logger.TraceDebug($"Missmatch ReaderImAlive {AppliedDescriptor.ReaderImAlive} {strippedDescriptor.ReaderImAlive}");
                    AppliedDescriptor.ReaderImAlive = strippedDescriptor.ReaderImAlive;
                    fRebootUnit = true;
                }
                if (AppliedDescriptor.ReaderImAliveTimeout != strippedDescriptor.ReaderImAliveTimeout)
                {
                    Logger.TraceDebug($"Missmatch ReaderImAliveTimeout {AppliedDescriptor.ReaderImAliveTimeout} {strippedDescriptor.ReaderImAliveTimeout}");
                    AppliedDescriptor.ReaderImAliveTimeout = strippedDescriptor.ReaderImAliveTimeout;
                    fRebootUnit = true;
                }
            }
            // A network restart also sets the EEPROM restart and copies secure mode and
            // credentials into the live connection info. It clears the certificate id in the copy
            // that becomes AppliedDescriptor.
            if (fRestartNetwork)
            {
                Logger.TraceDebug("Connection settings changed");
                fRestartEEPROM = true;
                if (VertXConnectionInfo != null)
                {
                    VertXConnectionInfo.SecureMode = strippedDescriptor.SecureMode;
                    VertXConnectionInfo.Password = strippedDescriptor.Password;
                    VertXConnectionInfo.Username = strippedDescriptor.Username;
                }
                strippedDescriptor.CertificateID = "";
            }

            // CurrentDescriptor takes the full new XML regardless of which flags were set.
            CurrentDescriptor.XmlData = strXmlData;

            // Commits EEPROM when the EEPROM descriptor built from the new XML differs from the
            // manager's cached values.
            if (fRebootUnit || m_oEEPROM.IsAnyEepromValueChanged(strippedDescriptor.ConstructEepromDescriptor()))
            {
                ScheduleCommitEEPROM();
            }


            // Cloned so that the stored baseline shares no instance with strippedDescriptor.
            AppliedDescriptor = (Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor)strippedDescriptor.Clone();

            //Disconnect the communication client in a context unrelated to the configuration task
            if (fRestartEEPROM)
            {
                Logger.TraceDebug("Disconnect unit called from ApplySettingsAsync");
                // CloseConnection terminates the API wrapper, disposes the client and raises the
                // disconnect.
                CloseConnection();
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Queries each interface once and keeps only the requested inputs that belong to it. An id
        /// with no matching input extension makes First throw; the catch then returns whatever was
        /// collected for the earlier interfaces.
        /// </summary>
        public override Dictionary<string, InputState> GetAllInputStates(ISet<string> inputUniqueIds)
        {
            var allInputStates = new Dictionary<string, InputState>();
            try
            {
                foreach (var interfaceId in m_lstInterfaceID)
                {
                    InputStatusResponse inputStates = null;

                    if (VertXWrapper != null)
                    {
                        inputStates = VertXWrapper.QueryInputStatus(interfaceId);
                    }

                    // An interface whose query returns null or an invalid reply adds no entries,
                    // and the loop moves on to the next interface.
                    if (inputStates != null && inputStates.IsValid)
                    {
                        foreach (var uniqueId in inputUniqueIds)
                        {
                            if (((InputDescriptor)InputExtensions.First(x => x.Descriptor.UniqueID == uniqueId).Descriptor).InterfaceID == interfaceId)
                                allInputStates.Add(uniqueId, GetSpecificInputState(uniqueId, inputStates));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceInformation($"Failed to GetAllInputStates {ex.ToString()}");
            }

            return allInputStates;
        }

        #endregion

        #region Offline Synchronization

        /// <summary>
        /// Throws when disposed, then waits for offline log processing to finish. A timeout is only
        /// traced, and the sync goes ahead either way. The returned workflow wraps a
        /// VertXWorkflowOfflineSync bound to this extension, the sync proxy and the caller's token.
        /// </summary>
        protected override async Task<IOfflineSynchronizationWorkflow> TryGetSynchronizationWorkflow(Guid Id, IDatastoreProxy syncProxy, IOfflineSynchronizationInfo oInfo, CancellationToken cancellationToken)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(nameof(Extension));
            }

            OnTrace($"TryGetSynchronizationWorkflow");

            // Keep a local copy of the device serial number so it can be used safely on another thread
            var deviceSerial = CurrentDescriptor?.SerialNumber ?? "Unknown";

            if (await WaitOnOfflineLogCompleted(cancellationToken))
            {
                OnTrace($"[{deviceSerial}] Offline log processing completed.");
            }
            else
            {
                OnTrace($"[{deviceSerial}] Offline log processing timed out.");
            }

            OnTrace($"[{deviceSerial}] Starting Offline Sync");
            // Info of any other type becomes null and is passed on as null.
            var info = oInfo as Sentinel.DeviceExtension.OfflineSynchronizationInfo;
            var workflow = new OfflineSyncWorkflowSecure(
                new VertXWorkflowOfflineSync(info, ConfigManager, syncProxy, DataModel, this)
                {
                    ForceIOLinkerRestart = m_forceIOLinkerRestart,
                },
                cancellationToken,
                info, this);

            return workflow;
        }

        /// <summary>
        /// Adapts VertXWorkflowOfflineSync to the base workflow. DoRun runs the synchronizer with
        /// the parent's enter and leave callbacks and reports its counts and errors.
        /// </summary>
        class OfflineSyncWorkflowSecure : OfflineSyncWorkflowBase
        {
            VertXWorkflowOfflineSync Synchronizer { get; }
            CancellationToken CancelToken { get; }

            public OfflineSyncWorkflowSecure(VertXWorkflowOfflineSync synchronizer, CancellationToken cancelToken, IOfflineSynchronizationInfo info, ExtensionBase parent)
                : base(info, parent)
            {
                Synchronizer = synchronizer;
                CancelToken = cancelToken;
            }

            protected override VertXSuccessfulOfflineSynchronizationResult DoRun(Action<TimeSpan> keepAlive)
            {
                Synchronizer.Run(
                    Parent.EnterSynchronization,
                    Parent.LeaveSynchronization,
                    DateTime.UtcNow,
                    ts =>
                    {
                        // The token is checked on every keep-alive, so a cancelled sync stops with
                        // OperationCanceledException at the synchronizer's next keep-alive rather
                        // than at once.
                        CancelToken.ThrowIfCancellationRequested();
                        keepAlive.Invoke(ts);
                    });

                var result = new VertXSuccessfulOfflineSynchronizationResult
                {
                    CredentialCount = Synchronizer.CredentialCount,
                    AvailableMemory = Synchronizer.AvailableMemory,
                    SaveDatabaseRequestFailed = Synchronizer.SaveDatabaseRequestFailed
                };

                // Synchronizer errors are reported as warnings on a successful result, not as a
                // failure.
                result.Warnings = Synchronizer.Errors.ToList();

                return result;
            }
        }

        /// <summary>
        /// Does nothing once disposed. Otherwise it runs the base handling, clears the cached files
        /// for the unit's MAC address, and raises a disconnect when the manager is gone or not
        /// connected.
        /// </summary>
        public override void SyncFailed()
        {
            if (IsDisposed)
                return;

            base.SyncFailed();

            //When offframe connection fails, cached values should be cleaned up, otherwise if the unit is reconnected, the cached values that survive the failure will be used
            //and the entire EEPROM refresh will be omitted.
            ConfigManager.ClearCache(CurrentDescriptor.PhysicalAddress);

            // Sometimes sync fails not because something horrible happened, but because the connection was severed somehow.
            // And because execution doesn't stop from our side we run into a cascade of exceptions, eating CPU alive.
            // Ideally, we should list all failure possibilities and cut the execution if the connection is gone, but for now a blanket check works too.
            // Still, strangely the extension is kept alive and sync is re-tried at a certain interval by the core. Without this check, the unit stays dead in offline limbo.
            var vertxManager = m_oVertXManager;
            // The local copy keeps the null check and the IsConnected read on one reference, even
            // if Dispose clears the field in between.
            if (vertxManager == null || !vertxManager.IsConnected)
                RaiseDisconnected("client and/or manager are disconnected");
        }

        /// <summary>
        /// Skips everything, including the base update, when the unit entity is null. All entries
        /// share one timestamp. Secondary memory is -1, the actual expansion card entry is 1 or 0,
        /// and max memory is the credential limit for Evo units and -1 otherwise. The credential
        /// count is added only after a successful sync whose database save did not fail.
        /// </summary>
        public override void UpdateUnitStatistics(IOfflineSynchronizationInfo oInfo, DateTime syncStartUtc, VertXSuccessfulOfflineSynchronizationResult successResult, IBOAccessControlUnit boUnit)
        {
            if (boUnit == null)
                return;
            base.UpdateUnitStatistics(oInfo, syncStartUtc, successResult, boUnit);

            var oMainMemoryEntry = new Synergis.Routables.Notifications.UnitStatisticsEntry(DateTime.UtcNow);
            var oAddOnMemoryEntry = new Synergis.Routables.Notifications.UnitStatisticsEntry(-1, oMainMemoryEntry.Timestamp);
            var oExpansionCardEntry = new Synergis.Routables.Notifications.UnitStatisticsEntry(string.Empty, (int)ConfigManager.ExpansionType, oMainMemoryEntry.Timestamp);
            var oTargetExpansionCardEntry = new Synergis.Routables.Notifications.UnitStatisticsEntry(string.Empty, ConfigManager.IsMakingUseOfExpansionCard ? 1 : 0, oMainMemoryEntry.Timestamp);
            VoidDelegate voidDelegate;
            bool usePreIndexAndReloadDbCommands = VertXConfiguration.Config.UsePreIndexAndReloadDbCommands;
            var omaxMemory = CurrentDescriptor.IsEvo
                ? new Synergis.Routables.Notifications.UnitStatisticsEntry(DatabaseConfigBase.CredentialsLimit(ConfigManager.ExpansionType, usePreIndexAndReloadDbCommands))
                : new Synergis.Routables.Notifications.UnitStatisticsEntry(-1);

            if (successResult != null && !successResult.SaveDatabaseRequestFailed)
            {
                var oCredentialCountEntry = new Synergis.Routables.Notifications.UnitStatisticsEntry(string.Empty, successResult.CredentialCount, oMainMemoryEntry.Timestamp);
                voidDelegate = () =>
                {
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.MainMemory, oMainMemoryEntry);
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.SecondaryMemory, oAddOnMemoryEntry);
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.ExpansionCardType, oExpansionCardEntry);
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.ActualExpansionCardType, oTargetExpansionCardEntry);
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.MaxMemory, omaxMemory);
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.NumberOfCredentialsLoaded, oCredentialCountEntry);
                };
            }
            else
            {
                voidDelegate = () =>
                {
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.MainMemory, oMainMemoryEntry);
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.SecondaryMemory, oAddOnMemoryEntry);
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.ExpansionCardType, oExpansionCardEntry);
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.ActualExpansionCardType, oTargetExpansionCardEntry);
                    boUnit.UpdateStats(Synergis.Routables.Notifications.UnitStatisticsType.MaxMemory, omaxMemory);
                };
            }
            // The updates are queued on the entity manager's work queue and applied later, not on
            // this thread.
            Proxy.EntityManager.QueueUpdateWorkItem(voidDelegate);
        }
        #endregion

        #region Connection

        /// <summary>
        /// Changes nothing on the unit. It returns true only for 4070, the discovery port that
        /// ConnectAsync stores in the descriptor.
        /// </summary>
        public override Task<bool> SetDiscoveryPortAsync(int nNewDiscoveryPort)
        {
            return Task.FromResult(nNewDiscoveryPort == 4070);
        }

        /// <summary>
        /// Terminates the API wrapper, disposes the client and raises a disconnect.
        /// RaiseDisconnected also calls Dispose on the client.
        /// </summary>
        public void CloseConnection()
        {
            m_oVertXManager?.Terminate();
            CommunicationClient.Dispose();
            RaiseDisconnected("CloseConnection invoked");
        }

        /// <summary>
        /// Enrolls or reconnects the unit. It validates arguments and write access, stores the
        /// connection info, updates the unit's web configuration, and chooses and prepares the
        /// control channel. It then checks the MAC address, reads the identity, owner, CFG, keypad,
        /// hosts, CommCfg and network files, and initializes the API wrapper. Failures return an
        /// Error result. On success it publishes the descriptor and awaits m_connectionResult, so
        /// it returns only once OnConnected, an error or cancellation settles that result.
        /// </summary>
        public override async Task<ExtensionConnectionResult> ConnectAsync(
            Guid roleAccessManager,
            IPAddress oLocalBindAddress,
            ICreationProgressReport creationProgress,
            CancellationToken cancellationToken,
            ExtensionConnectionParameters parameters,
            bool userInitiated,
            bool autoDiscoveryInitiated,
            bool allowTakeover)
        {
            // Set before the base call, so RaiseDisconnected reports a disconnect during any later
            // step as a creation failure.
            State = ExtensionState.Connecting;

            await base.ConnectAsync(roleAccessManager, oLocalBindAddress, creationProgress, cancellationToken, parameters, userInitiated, autoDiscoveryInitiated, allowTakeover);

            Logger.TraceInformation($"IC: start initiate connection");
            var oVertXConnection = parameters.Info as DeviceExtensionConnectionInfo;
            Guard.NotNull(oVertXConnection, "oConnectionInfo");

            Logger.TraceDebug($"VertX Extension creation begins with role {roleAccessManager}, on local IP {oLocalBindAddress?.ToString() ?? "<undefined>"} and connection info {oVertXConnection}");

            m_nInitializingStepCount = 0;

            try
            {
                #region parameter validation

                var proxy = Proxy;

                // Besides null checks, this rejects connection info that is not a
                // VertXExtensionConnectionInfo, because the code below casts to that type.
                if (proxy == null || oLocalBindAddress == null || oVertXConnection == null || !(oVertXConnection is VertXExtensionConnectionInfo))
                {
                    throw new VertxConnectionException(VertXManualEnrollmentErrors.BadArgument, "Invalid argument provided");
                }

                // Fails before any contact with the unit when the configuration manager cannot
                // write locally.
                if (!ConfigManager.TestWriteAccess())
                {
                    throw new VertxConnectionException(VertXManualEnrollmentErrors.FailedToGetCfg, "Cannot connect, no file write access");
                }

                #endregion

                #region Connection init

                m_objDSProxy = Proxy;
                m_ipLocalAddress = oLocalBindAddress;
                m_oConnectionInfo = oVertXConnection;

                //Only do if the unit is new, isn't otherwise found during enrollment
                if (string.IsNullOrEmpty(CurrentDescriptor.WebAdminPassword))
                {
                    CurrentDescriptor.WebAdminPassword = ((VertXExtensionConnectionInfo)m_oConnectionInfo).Password;
                    CurrentDescriptor.WebAdminPasswordStrength = PasswordStrengthEstimator.MatchPasswordStrength(CurrentDescriptor.WebAdminPassword, null);
                }

                // Covers a descriptor that has a password but whose strength is still Undefined.
                if (CurrentDescriptor.WebAdminPasswordStrength == Lantedor.Security.PasswordStrengthEstimation.PasswordStrength.Undefined)
                {
                    CurrentDescriptor.WebAdminPasswordStrength = PasswordStrengthEstimator.MatchPasswordStrength(CurrentDescriptor.WebAdminPassword, null);
                }

                // The endpoint object is shared with parameters.Info, so setting its port to
                // CommandPort also changes the caller's connection info.
                var destinationAddress = oVertXConnection.EndPoint;
                destinationAddress.Port = CommandPort;
                m_oConnectionInfo.EndPoint = destinationAddress;

                if (destinationAddress != null)
                {
                    var vertxConnectionInfo = VertXConnectionInfo;
                    // Copies the connection settings into the descriptor. DiscoveryPort and
                    // ControlPort are fixed here, and ControlPort is chosen again below.
                    CurrentDescriptor.SecureMode = vertxConnectionInfo.SecureMode;
                    CurrentDescriptor.SharedSeed = vertxConnectionInfo.SharedSeed;
                    CurrentDescriptor.DiscoveryPort = 4070;
                    CurrentDescriptor.ControlPort = CommandPort;
                    CurrentDescriptor.TranslatedHostAddress = vertxConnectionInfo.TranslatedHostIP;
                    CurrentDescriptor.StaticIPAddress = destinationAddress.Address;

                    Logger.TraceInformation("Updating ELBETO Unit to secure mode configuration");
                    // Runs before the control channel is opened. It checks credentials, records
                    // the enabled protocols, and makes the unit's shared key, server IP and
                    // encrypted-comms option match, throwing a VertxConnectionException on
                    // failure.
                    UpdateUnitWebConfig(vertxConnectionInfo, oLocalBindAddress, CurrentDescriptor.StaticIPAddress.ToString(), CurrentDescriptor.WebAdminPassword);

                    Logger.TraceInformation("IC: On connecting");
                    OnContacting();

                    string szRemoteHost = destinationAddress.Address?.ToString() ?? string.Empty;
                    Logger.TraceDebug("Opening connection with IP " + szRemoteHost);
                    Logger.TraceInformation("IC: Get communication client...");
                    try
                    {
                        #region Start VertX connection

                        //if the firmware version is greater than the min required firmware version for OPIN over TLS this will be enable.
                        //Otherwise we will fall back to OPIN over SSL.
                        if (VertXConfiguration.Config.EnableOpinOverTLS)
                        {
                            //Check the firmware version
                            var firmwareVersionFromPortal = GetFirmwareVersionFromPortal(destinationAddress.Address, CurrentDescriptor.WebAdminPassword);
                            Logger.TraceInformation($"Got firmware version from portal: {firmwareVersionFromPortal}");

                            // Firmware at or above the OPIN over TLS minimum uses port 4433 with
                            // PortOpinTLSCA; older firmware uses port 4050 with PortOpinMD5Stream.
                            // With EnableOpinOverTLS off, 4050 is always chosen.
                            if (firmwareVersionFromPortal >= Descriptor.s_opinOverTlsMinimumFirmwareVersion)
                            {
                                CurrentDescriptor.ControlPort = 4433;
                                CurrentDescriptor.SecurityProtocol = SecurityProtocol.PortOpinTLSCA;
                            }
                            else
                            {
                                CurrentDescriptor.ControlPort = 4050;
                                CurrentDescriptor.SecurityProtocol = SecurityProtocol.PortOpinMD5Stream;
                            }
                        }
                        else
                        {
                            CurrentDescriptor.ControlPort = 4050;
                            CurrentDescriptor.SecurityProtocol = SecurityProtocol.PortOpinMD5Stream;
                        }

                        Logger.TraceInformation($"Control port: {CurrentDescriptor.ControlPort}");

                        // Port 4433 needs the certificates in place before connecting, and any
                        // failure there is reported as OpinOverTlsConfigurationError.
                        if (CurrentDescriptor.ControlPort == 4433)
                        {
                            try
                            {
                                ConfigureOpinOverTLS(destinationAddress.Address, CurrentDescriptor.WebAdminPassword);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex);
                                throw new VertxConnectionException(VertXManualEnrollmentErrors.OpinOverTlsConfigurationError, "Unable to configure OPIN over TLS.");
                            }
                        }

                        // Inside the wrapper the port decides the crypto. The OPIN TLS certificate
                        // string from the descriptor is handed over as the expected server key.
                        m_commClientWrapper = new CommunicationClientWrapper(this, destinationAddress.Address, CurrentDescriptor.ControlPort, vertxConnectionInfo.SharedSeed, m_opinTlsClientCertificate, CurrentDescriptor.OpinTlsCertificate);

                        await CommunicationClient.ConnectVertXAsync(cancellationToken);
                        // The watchdog starts right after the channel connects; OnVertXConnected
                        // stops it again while the workflow runs.
                        await CommunicationClient.StartWatchDogAsync(cancellationToken);

                        // Enable the watch dog on reception timeout.
                        CommunicationClient.SendVertXCommand("0019;0010;", "1019;");
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        Logger.TraceInformation("IC: Communication client Failure");
                        // Each distinct enrollment error is reported first. The plain Exception
                        // thrown next reaches the outer general catch, not the
                        // VertxConnectionException one.
                        HandleEnrollmentErrors(ex, CurrentDescriptor.MacAddressShort, szRemoteHost);
                        throw new Exception("Communication client Failure - " + ex.Message);
                    }
                    Logger.TraceInformation("IC: Communication client Success");

                    Logger.TraceInformation("IC: " + nameof(LanguageRessources.STE_VERTX_ENROLLMENT_PRE_CONNECTION_TEST));
                    OnInitializing(true, (int)LanguageRessources.STE_VERTX_ENROLLMENT_PRE_CONNECTION_TEST);

                    Logger.TraceInformation("IC: Is mac address valid");
                    // The MAC is checked only when the descriptor already holds a valid one. A
                    // mismatch with the client's MAC fails with InvalidMac unless the unit is
                    // simulated.
                    if (CurrentDescriptor.IsMacAddressValid)
                    {
                        Logger.TraceInformation("IC: descriptior::{0} -- client::{1}", CurrentDescriptor.PhysicalAddress, CommunicationClient.MacAddress.ToColonSeparatedString());
                        if (CurrentDescriptor.PhysicalAddress != CommunicationClient.MacAddress.ToColonSeparatedString() && !IsSimulatedUnit)
                        {
                            throw new VertxConnectionException(VertXManualEnrollmentErrors.InvalidMac, "MAC address mismatch");
                        }
                    }

                    if (IsSimulatedUnit)
                    {
                        byte[] ipBytes = CurrentDescriptor.StaticIPAddress.GetAddressBytes();
                        CurrentDescriptor.PhysicalAddress = string.Format("08:00:06:00:{0:X2}:{1:X2}", ipBytes[2], ipBytes[3]);
                    }
                    else
                    {
                        CurrentDescriptor.PhysicalAddress = CommunicationClient.MacAddress.ToColonSeparatedString();
                    }
                    ConfigManager.MacAddress = CurrentDescriptor.PhysicalAddress;
                    Logger.TraceInformation("IC: mac address is {0}", ConfigManager.MacAddress);

                    Logger.TraceInformation("IC: fetching var logs");
                    // Errors returned by the log fetch are only traced.
                    if (VertXConfiguration.Config.FetchVarLogMessagesOnConnect)
                    {
                        Logger.TraceDebug("Fetching logs");
                        var fetchingLogResult = await ExtensionManager.Instance.GetVertXConfigAndLogFiles(CurrentDescriptor.PhysicalAddress, destinationAddress.Address, CurrentDescriptor.Username, CurrentDescriptor.WebAdminPassword, CommunicationClient, cancellationToken);

                        var location = fetchingLogResult.Item1;
                        var errors = fetchingLogResult.Item2;
                        Logger.TraceDebug($"Fetched logs location: '{location}'.{(errors.Length > 0 ? $" Reporting the following errors: {errors}" : string.Empty)}");
                    }

                    Logger.TraceInformation("IC: retrieve config...");
                    // The identity configuration must load and be valid; without it the
                    // controller's firmware version is not known.
                    if (!await ConfigManager.InternalIdConfig.RetrieveConfigAsync(cancellationToken) || !ConfigManager.InternalIdConfig.IsValid)
                    {
                        throw new VertxConnectionException(VertXManualEnrollmentErrors.FailedToGetInfo, "Could not retrieve the firmware version of the controller");
                    }

                    m_PostFwUpgradeOperationRequirements = PostFirmwareUpgradeOperationsRequired();

                    var previousFirmwareVersion = CurrentDescriptor.FirmwareVersion;

                    // Perform a workflow discovery if we don't know the firmware version or if this is a pre-assigned unit.
                    // Moreover we don't want to consider the CurrentDescriptor's firmware version like before since it might be restored by a backup/restore.
                    m_shouldTriggerDiscovery = string.IsNullOrEmpty(previousFirmwareVersion) ||
                                               CurrentDescriptor.InterfaceDiscoveryRequired ||
                                               m_PostFwUpgradeOperationRequirements.InterfaceDiscovery;

                    CurrentDescriptor.FirmwareVersion = ConfigManager.FirmwareVersion;
                    VertXTaskManager.FirmwareVersion = ConfigManager.GetFirmwareVersion();
                    // A change is reported only when a previous version was stored: empty to 3.6
                    // is not a change, while 3.5 to 3.6 is.
                    bool hasDifferentFirmware = !string.IsNullOrEmpty(previousFirmwareVersion) && previousFirmwareVersion != CurrentDescriptor.FirmwareVersion;

                    Logger.TraceInformation("IC: check firmware");
                    if (hasDifferentFirmware)
                    {
                        Logger.TraceDebug($"Detected a firmware change from {previousFirmwareVersion} to {CurrentDescriptor.FirmwareVersion} since last connection");
                    }
                    else if (!string.IsNullOrEmpty(previousFirmwareVersion))
                    {
                        // That part is for debugging purpose: report firmware acknowledgment on next run.
                        Logger.TraceDebug($"Firmware {previousFirmwareVersion} is the same as seen on last connection");
                    }

                    Logger.TraceInformation("IC: get entity borole");
                    IBORole oBoRole = proxy.EntityManager.GetEntity<IBORole>(AccessManagerRole ?? Guid.Empty);
                    // The role's current server is compared below with the server recorded in the
                    // unit's owner file.
                    Guid guidOriginalAM = oBoRole.CurrentServer;

                    //Will always attempt to find an owner file, but only need to reset when none was found or it belongs to another access manager or server
                    Logger.TraceInformation("IC: retrieving config");
                    // Resets ownership when the owner file is missing or names another access
                    // manager or server. The owner entry is rewritten with this role, its server
                    // and name, saved to the unit, and the cached files for the unit's MAC are
                    // cleared.
                    if (!await ConfigManager.OwnerAccessManager.RetrieveConfigAsync(cancellationToken) || AccessManagerRole != ConfigManager.OwnerAccessManager.AccessManagerGuid || ConfigManager.OwnerAccessManager.ServerGuid != guidOriginalAM)
                    {
                        //Clearing the file cache
                        OnTrace("Clearing file cache");
                        ConfigManager.OwnerAccessManager.AccessManagerGuid = AccessManagerRole ?? Guid.Empty;
                        ConfigManager.OwnerAccessManager.ServerGuid = guidOriginalAM;
                        ConfigManager.OwnerAccessManager.AccessManagerName = oBoRole.Name;
                        var tasksToRestart = new PersistentHashSet<GatewayTask>(ConfigManager.PersistedTasksToRestartFilename);
                        await ConfigManager.OwnerAccessManager.SaveConfigAsync(cancellationToken);
                        ConfigManager.ClearCache(CommunicationClient.MacAddress.ToColonSeparatedString());
                    }

                    Logger.TraceInformation("IC: Download CommHosts and CommCfg from the controller through an ftp session");

                    //CFG
                    if (!await ConfigManager.CfgFileConfig.RetrieveConfigAsync(cancellationToken))
                    {
                        throw new VertxConnectionException(VertXManualEnrollmentErrors.FailedToGetCfg, "Could not retrieve CfgFile file through Ftp session");
                    }

                    Logger.TraceInformation("IC: getting keypad file config");
                    if (!await ConfigManager.KeyPadFileConfig.RetrieveConfigAsync(cancellationToken))
                    {
                        Logger.TraceDebug($"File {ConfigManager.KeyPadFileConfig.Filename} not found in unit. Saving default file");

                        // The keypad save takes the persisted set of tasks to restart.
                        var tasksToRestart = new PersistentHashSet<GatewayTask>(ConfigManager.PersistedTasksToRestartFilename);

                        await ConfigManager.KeyPadFileConfig.SaveConfigAsync(tasksToRestart, cancellationToken);
                    }
                    // HOSTS
                    Logger.TraceInformation("IC: fetching CommHostsConfig");
                    if (!await ConfigManager.CommHostsConfig.RetrieveConfigAsync(cancellationToken))
                    {
                        throw new VertxConnectionException(VertXManualEnrollmentErrors.FailedToGetHost, "Could not retrieve CommHosts file through Ftp session");
                    }

                    // COMMCFG
                    Logger.TraceInformation("IC: fetching CommCfgConfig");
                    if (!await ConfigManager.CommCfgConfig.RetrieveConfigAsync(cancellationToken))
                    {
                        throw new VertxConnectionException(VertXManualEnrollmentErrors.FailedToGetCommCfg, "Could not retrieve CommCfg file through Ftp session");
                    }

                    Logger.TraceInformation("IC: fetching NetConfig");
                    await ConfigManager.NetConfig.RetrieveConfigAsync(cancellationToken);

                    // For a simulated unit, use the simulator address as the unit IP and as the host

                    if (VertXConfiguration.Config.EnableSimulator && VertXConnectionInfo.EndPoint.Address != null && VertXConnectionInfo.EndPoint.Address.ToString().StartsWith(VertXConfiguration.Config.SimulatedHidIpPrefix))
                    {
                        ConfigManager.NetConfig.StaticIP = VertXConnectionInfo.EndPoint.Address;
                        ConfigManager.NetConfig.IsDHCP = false;
                        vertxConnectionInfo.TranslatedHostIP = VertXConnectionInfo.EndPoint.Address.ToString();
                        ConfigManager.CommHostsConfig.Hosts.Clear();
                        ConfigManager.CommHostsConfig.Hosts.Add(new Host(1, 5, 6, "*", "*", vertxConnectionInfo.TranslatedHostIP, 1, "*", vertxConnectionInfo.SharedSeed));
                    }

                    Logger.TraceInformation("IC: 1 Check for DHCP connection issues");
                    // A DHCP unit with no name resolution that cannot be discovered only gets a
                    // progress warning; enrollment continues.
                    if (ConfigManager.NetConfig.IsDHCP && string.IsNullOrEmpty(CurrentDescriptor.DHCPNameResolution) && !IsUnitDiscoverable())
                    {
                        m_creationProgressReport.RaiseCreationProgress(ManualUnitEnrollmentState.EnrollmentDhcpNameResolution, 0, 5, (int)LanguageRessources.STE_VERTX_ENROLLMENT_DHCP_ERROR);
                    }

                    // Crypto is a VertXCrypto only on port 4050. The descriptor therefore keeps
                    // the shared seed on that port and an empty seed on the TLS port.
                    var securedRemoteGateway = m_commClientWrapper.Crypto as VertXCrypto;
                    CurrentDescriptor.SharedSeed = securedRemoteGateway != null ? securedRemoteGateway.Seed : "";

                    Host host;
                    if (string.IsNullOrEmpty(vertxConnectionInfo.TranslatedHostIP) || vertxConnectionInfo.TranslatedHostIP.Equals("0.0.0.0"))
                    {
                        string sHostIp = GetVertXHostAddress(oLocalBindAddress);
                        host = new Host(1, 5, 6, "*", "*", sHostIp, 1, "*", vertxConnectionInfo.SharedSeed);
                    }
                    else
                    {
                        host = new Host(1, 5, 6, "*", "*", vertxConnectionInfo.TranslatedHostIP, 1, "*", vertxConnectionInfo.SharedSeed);
                    }

                    OnInitializing(true, (int)LanguageRessources.STE_VERTX_VALIDATING_HOST_TABLE, host.HostName);
                    // Zone mappings and zone event ids are reloaded from the unit entity on every
                    // connection, before the API wrapper is initialized.
                    LoadZoneIOLinkingMap();
                    VertXTaskManager.VertxManager = m_oVertXManager;
                    // The wrapper gets its task manager link just above and the live client here.
                    // Its Init reports progress through OnInitializing.
                    await m_oVertXManager?.Init(CurrentDescriptor.PhysicalAddress, destinationAddress, OnInitializing, CommunicationClient, cancellationToken);

                    // Passes whether the firmware changed since the last connection, as computed
                    // above.
                    ClearEepromManagerCacheIfNeeded(hasDifferentFirmware);


                    // When the upgrade requires an interface update, all EEPROM values are pushed.
                    // The post-upgrade operations are then reset to all false.
                    if (m_PostFwUpgradeOperationRequirements.InterfaceUpdate)
                    {
                        OnTrace("Pushing all EEPROM settings to unit.");
                        PushAllEEPROMValues();
                    }
                    TogglePostUpgradeOperations(false, false, false);

                    // The EEPROM manager exists only if an earlier initialization on this instance
                    // created it in OnWorkflowCompleted.
                    if (m_oEEPROM != null)
                    {
                        EepromManager.InitializeDefaultValuesIfNeeded(m_oEEPROM, ConfigManager, CurrentDescriptor);
                        m_oEEPROM.InitializeEepromCacheDescriptor(CurrentDescriptor);
                    }

                    if (!UnitGuid.HasValue)
                    {
                        // A unit that has no entity guid yet asks for an offline sync.
                        IsRequestedOfflineSync = true;
                    }
                }

                #endregion Connection init

                // Entity updates are watched only after a successful setup, and Dispose removes
                // the handler.
                Proxy.EntityManager.EntityInvalidated += EntityManager_DeviceInvalidated;
                State = ExtensionState.Idle;
            }
            catch (VertxConnectionException exception)
            {
                // A VertxConnectionException keeps its error code, and AuthenticationError is
                // flagged as a wrong username or password.
                State = ExtensionState.Disconnected;
                Logger.Info?.Trace(exception, "ConnectAsync: Connection failed : {0}", exception.Message);
                OnCreationFailure(exception.Error);
                OnError(exception.Message);
                return new ExtensionConnectionResult.Error()
                {
                    Exception = exception,
                    IsWrongUsernameOrPassword = exception.Error == VertXManualEnrollmentErrors.AuthenticationError
                };
            }
            catch (Exception exception)
            {
                // Any other exception is reported as InvalidMac. An AggregateException is replaced
                // by its first inner exception in the result.
                State = ExtensionState.Disconnected;
                OnCreationFailure(VertXManualEnrollmentErrors.InvalidMac);
                OnError(string.Format("Could not connect to the unit, ({0})", exception.ToString()));
                if (exception is AggregateException) exception = exception.InnerException;
                return new ExtensionConnectionResult.Error { Exception = exception };
            }

            RaiseExtensionDescriptorUpdated();
            // This clone is the baseline that ApplySettingsAsync compares new settings against.
            AppliedDescriptor = (Descriptor)CurrentDescriptor.Clone();

            //Don't leave tasks spinning forever
            cancellationToken.Register(() => m_connectionResult.TrySetCanceled());
            // The cancellation registration cancels the result only if nothing has completed it
            // yet.
            return await m_connectionResult.Task;
        }
         
        /// <summary>
        /// Requests a reader table sync when a device entity's configuration changes and one of its
        /// access points is a door reader entry point. The method returns at the first such point,
        /// so one event yields at most one request.
        /// </summary>
        private void EntityManager_DeviceInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            foreach (var eventUpdateData in e.Updates)
            {
                var updateFlags = eventUpdateData.ValidFlag;
                if (eventUpdateData.EntityType == Synergis.Common.Enumerations.EntityType.Device
                    && updateFlags.HasFlag(Synergis.Common.Enumerations.ValidFlags.Configuration))
                {
                    var device = Proxy.EntityManager.GetEntity<IBODevice>(eventUpdateData.EntityGuid);
                    // Check whether the device has a reader entry access point.
                    foreach (var accessPoint in device.AccessPoint)
                    {
                        var accessPointEntity = Proxy.EntityManager.GetEntity<IBOAccessPoint>(accessPoint);
                        if (accessPointEntity.AccessPointType == Synergis.Common.Enumerations.AccessPointType.DoorReaderEntryPoint)
                        {
                            Logger.TraceDebug("Associated reader's specific table change detected, requesting offline sync");
                            RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.UpdateStandAloneReaderTable);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the address the unit should call back. That is the translated host unless it is
        /// blank or 0.0.0.0. With a wildcard bind, it is the local address of a new TCP connection
        /// to the unit's port 80, or 443 if that fails, so the operating system picks the interface
        /// that reaches the unit. Otherwise it is the bind address.
        /// </summary>
        private string GetHostIp(VertXExtensionConnectionInfo oVertXConnection, IPAddress oLocalBindAddress,
            string unitIpAddr)
        {
            if (!String.IsNullOrWhiteSpace(oVertXConnection.TranslatedHostIP) && oVertXConnection.TranslatedHostIP != "0.0.0.0")
            {
                return oVertXConnection.TranslatedHostIP;
            }
            if (oLocalBindAddress.Equals(IPAddress.Any))
            {
                // Note: Since IPAddress.Any is used to bind on all interfaces we cannot automatically find the right destination address
                string szHost = "";
                try
                {
                    szHost = ((IPEndPoint)new TcpClient(unitIpAddr, 80).Client.LocalEndPoint).Address.ToString();
                }
                catch
                {
                    // An exception from the port 443 attempt propagates to UpdateUnitWebConfig and
                    // becomes a WebConfigError there.
                    szHost = ((IPEndPoint)new TcpClient(unitIpAddr, 443).Client.LocalEndPoint).Address.ToString();
                }

                return szHost;
            }
            
            return oLocalBindAddress.ToString();
        }

        /// <summary>
        /// Reads the unit's web configuration, with ValidationCallback checking the HTTPS
        /// certificate, and records which protocols are enabled. It rewrites the shared key, server
        /// IP and encrypted-comms settings when any of them differ.
        /// </summary>
        private void UpdateUnitWebConfig(VertXExtensionConnectionInfo oVertXConnection,
            IPAddress oLocalBindAddress, String ip, String password)
        {
            Logger.TraceDebug("Getting current web configuration from unit.");
            //Check that we can connect to the unit and use the credentials provided
            try
            {
                var tryGetElbetoConfigResult = VertxSetupAccessor.tryGetElbetoConfig(ValidationCallback, CurrentDescriptor.StaticIP, password);
                if (tryGetElbetoConfigResult == null)
                {
                    throw new VertxConnectionException(VertXManualEnrollmentErrors.DeviceDisconnected, "Could not connect to the unit during UpdateUnitWebConfig.");
                }

                FSharpMap<string, string> existingConfig = tryGetElbetoConfigResult.Value;

                //check for secure web port configs
                try
                {
                    // A missing EncKey means the firmware has no secure mode. The F# map indexer
                    // throws KeyNotFoundException for an absent key.
                    var dummyTryGet = existingConfig["EncKey"];
                }
                catch (KeyNotFoundException)
                {
                    throw new VertxConnectionException(VertXManualEnrollmentErrors.SecureModeNotAvailable, "Secure mode is not available for the firmware on this controller");
                }

                var secureModeSharedSeed = oVertXConnection.SharedSeed;
                var webConfig = existingConfig.toDictionary();

                // When a toggle is pending, Telnet, FTP and SSH are switched off on the unit and
                // the descriptor records only AdminAccessDisabled. The flag is then cleared, so
                // this happens once.
                if (CurrentDescriptor.UnsafeProtocolToggleRequired)
                {
                    Logger.TraceDebug("Disabling unsafe protocols (Telnet, FTP, SSH).");
                    VertxSetupAccessor.toggleUnsafeProtocols(existingConfig, ip, password, false, ValidationCallback);
                    CurrentDescriptor.EnabledCommunicationProtocols = CommunicationProtocols.AdminAccessDisabled;
                    CurrentDescriptor.UnsafeProtocolToggleRequired = false;
                }
                else
                {
                    // Otherwise every CommunicationProtocols name that is a key of the web config
                    // with the value yes, in any case, is ORed in, so Http=Yes and Api=no give
                    // Http.
                    var enabledProtocols = Enum.GetNames(typeof(CommunicationProtocols))
                                               .Where(enumName => webConfig.ContainsKey(enumName))
                                               .Where(enumName => String.Compare(webConfig[enumName], "yes", true) == 0)
                                               .Select(enumName => (CommunicationProtocols)Enum.Parse(typeof(CommunicationProtocols), enumName))
                                               .Aggregate(CommunicationProtocols.None,
                                                          (accumulator, protocol) => accumulator = accumulator | protocol);
                    CurrentDescriptor.EnabledCommunicationProtocols = enabledProtocols;

                }
                RaiseExtensionDescriptorUpdated();
                Logger.TraceInformation($"Protocols currently enabled in the unit: {CurrentDescriptor.EnabledCommunicationProtocols}");

                // The unit's own IPAddr from its configuration is the target of the TCP probe in
                // GetHostIp.
                var unitIpAddr = webConfig["IPAddr"];
                var hostIp = GetHostIp(oVertXConnection, oLocalBindAddress, unitIpAddr);

                // EncComms must equal Yes with that exact casing, unlike the protocol values
                // above, which match yes in any case.
                bool fNeedWebUpdate =
                    webConfig["EncKey"] != secureModeSharedSeed               // Does the unit have current SE settings (shared key)
                    || webConfig["ServerIP"] != hostIp                      // Does the unit need our access manager server IP
                    || webConfig["EncComms"] != "Yes";                      // Does the unit have the encrypted comms option enabled

                Logger.TraceDebug(fNeedWebUpdate ? "Current web configuration is outdated." : "Current web configuration is up-to-date.");
                if (fNeedWebUpdate)
                {
                    //Updating the unit webconfig settings to make sure it matches the required setting
                    Logger.TraceDebug("Updating web configuration.");
                    webConfig["EncKey"] = secureModeSharedSeed;
                    webConfig["ServerIP"] = hostIp;
                    webConfig["EncComms"] = "Yes";
                    // setConfig receives both the original map and the updated one.
                    var newConfig = webConfig.toMap();

                    VertxSetupAccessor.setConfig(existingConfig, ValidationCallback, ip, password, newConfig);
                    Logger.TraceDebug("Web configuration updated successfully.");
                }
            }
            catch (Exception ex)
            {
                // Every exception from the try is rewrapped here, including the
                // VertxConnectionException thrown above. A WebException mentioning 401 becomes
                // AuthenticationError, and everything else becomes WebConfigError, with a short
                // message when the remote server could not be reached.
                if (ex is WebException && ex.Message.Contains("401"))
                {
                    Logger.TraceInformation($"Error: Failed to enroll unit due to invalid credential.");
                    throw new VertxConnectionException(VertXManualEnrollmentErrors.AuthenticationError, $"Failed to enroll unit due to invalid credential.");
                }
                throw new VertxConnectionException(VertXManualEnrollmentErrors.WebConfigError, ex is WebException && ex.Message.Contains("Unable to connect to the remote server") ? "Error: Unable to connect to the unit." : $"Failed to update ELBETO unit web config {ex.ToString()}");
            }
        }

        /// <summary>
        /// Makes the unit ready for OPIN over TLS. The address passed in (the unit's, as
        /// ConnectAsync passes it) becomes the server certificate's common name and the target of
        /// every upload. A server key pair and certificate are made and uploaded only when the
        /// descriptor holds none. The extension's own certificate is uploaded, and TLS enabled, on
        /// every call.
        /// </summary>
        private void ConfigureOpinOverTLS(IPAddress oLocalBindAddress, string password)
        {
            // Configure OPIN TLS
            var address = oLocalBindAddress.ToString();

            // Generate OPIN TLS key-pair and self-signed certificate
            if (string.IsNullOrEmpty(CurrentDescriptor.OpinTlsCertificate))
            {
                Logger.TraceDebug("No OPIN TLS certificate in descriptor. Configuring OPIN TLS");

                // The key size is never below 2048: a configured 1024 gives 2048, and 4096 stays
                // 4096.
                int keyBits = Math.Max(2048, VertXConfiguration.Config.OpinTlsRsaKeyBits);
                int certMonths = VertXConfiguration.Config.OpinTlsCertificateMonths;

                var keyPair = CertificateHelper.GenerateKeyPair(keyBits);

                var caCert = CertificateHelper.CreateSelfSignedCertificate(keyPair, address, certMonths);

                var certStrBytes = Encoding.UTF8.GetBytes(CertificateHelper.GetCertificateString(caCert));
                var kyeStrBytes = Encoding.UTF8.GetBytes(CertificateHelper.GetPrivateKeyString(keyPair));

                VertxSetupAccessor.uploadServerCertificate(address, password, certStrBytes);
                VertxSetupAccessor.uploadServerKey(address, password, kyeStrBytes);
                VertxSetupAccessor.recreatePEM(address, password);

                // The descriptor keeps the certificate's public key as a hex string, and
                // CommunicationClientWrapper passes it to the client as the expected server key.
                CurrentDescriptor.OpinTlsCertificate = DotNetUtilities.ToX509Certificate(caCert).GetPublicKeyString();
                RaiseExtensionDescriptorUpdated();
            }

            // Get extension certificate
            var gatewayCert = CertificateHelper.GetElbetoExtensionCertificate();
            var gatewayCertStrBytes = Encoding.UTF8.GetBytes(CertificateHelper.GetCertificateString(gatewayCert));

            // The process-wide certificate carries its private key and becomes the client
            // certificate of the next wrapper.
            m_opinTlsClientCertificate = gatewayCert;

            VertxSetupAccessor.uploadClientCertificate(address, password, gatewayCertStrBytes);
            VertxSetupAccessor.enableOpinTLS(address, password);
        }

        // Note: If you introduce a new enrollment step, the corresponding error MUST be added here!
        private void HandleEnrollmentErrors(Exception ex, string macAddress, string ipAddress)
        {
            // Yeah we're creating a new list of stuff, but it only happens on enrollment failure and thus don't need to be optimized yet

            var exceptions = new List<Tuple<VertXManualEnrollmentErrors, Exception>>();

            // Looks for an AggregateException at the top level or one level down. An empty
            // aggregate adds DeviceDisconnected. Otherwise the inner exceptions are translated and
            // one is kept per error code, the first of each.
            var exAgg = GetInnerException(ex) as AggregateException;
            if (exAgg != null)
            {
                // If the aggregate exception is empty, something is definitely wrong
                if (exAgg.InnerExceptions.Count == 0)
                    exceptions.Add(Tuple.Create(VertXManualEnrollmentErrors.DeviceDisconnected, (Exception)exAgg));

                // Translate and reduce the aggregate's inner exceptions: For example there usually is multiple authentication exceptions (tcp, elbeto controller, ...)
                var subExceptions = exAgg.InnerExceptions.Select(x => new Tuple<VertXManualEnrollmentErrors, Exception>(TranslateEnrollmentError(x), x)).GroupBy(x => x.Item1).Select(grp => grp.First());
                // For example, inner messages "Auth failed", "password rejected" and "Connection
                // reset" give AuthenticationError with the first of them, plus DeviceDisconnected.
                exceptions.AddRange(subExceptions);
            }
            else
            {
                // No inner exception? Fallback to DeviceDisconnected
                exceptions.Add(Tuple.Create(VertXManualEnrollmentErrors.DeviceDisconnected, ex));
            }

            // Pairs of [VertXManualEnrollmentErrors] and Exceptions - this way we can be more descriptive about WHY something failed (Auth, TCP error...)
            exceptions.ForEach(errors =>
            {
                // Every pair is reported both as a creation failure and as an error.
                OnCreationFailure(errors.Item1);
                OnError(string.Format("Cannot communicate with the unit. ({0})[{1}] {2}", macAddress, ipAddress, errors.Item2));
            });
        }

        private Exception GetInnerException(Exception ex)
        {
            // Only one level is inspected: an aggregate nested deeper is not found, and the
            // exception itself is returned.
            if (ex is AggregateException) return ex;
            if (ex.InnerException is AggregateException) return ex.InnerException;
            return ex;
        }

        // Maps an enrollment exception to an error value according to the start of its message.
        private VertXManualEnrollmentErrors TranslateEnrollmentError(Exception ex)
        {
            // Prefixes are compared without case: "authentication failed" gives
            // AuthenticationError, "MAC mismatch" gives MacAddressError, and "Timeout" falls
            // through to DeviceDisconnected.
            if (ex.Message.StartsWith("Auth", StringComparison.InvariantCultureIgnoreCase)) return VertXManualEnrollmentErrors.AuthenticationError;
            if (ex.Message.StartsWith("USERAUTH", StringComparison.InvariantCultureIgnoreCase)) return VertXManualEnrollmentErrors.AuthenticationError; // SSH authentication error
            if (ex.Message.StartsWith("password", StringComparison.InvariantCultureIgnoreCase)) return VertXManualEnrollmentErrors.AuthenticationError; // SSH authentication error
            if (ex.Message.StartsWith("MAC", StringComparison.InvariantCultureIgnoreCase)) return VertXManualEnrollmentErrors.MacAddressError;
            return VertXManualEnrollmentErrors.DeviceDisconnected; // A generic but unknown error has to fallback to SOMETHING. We can't have an enrollment with 0 errors after all :)
        }

        private static bool TryConfigureRemoteSyslog(
            IPAddress target,
            IDeviceExtensionDescriptor descriptor,
            Api.Configurations.ConfigurationManager configManager,
            Interfaces.FS.ICommunicationClient comm,
            int syslogPort)
        {
            if (!VertXApiWrapper.IsRemoteSyslogSupported(configManager.GetFirmwareVersion()))
            {
                return false;
            }

            var newConfig = target == null ? "" :
                            Lines(
                                $"SYSLOGD_OPTIONS=\"-b3 -s100 -D -R{target}:{syslogPort} -L\"",
                                "KLOGD_OPTIONS=\"-c2\"",
                                "export KLOGD_OPTIONS",
                                "export SYSLOGD_OPTIONS");
            string currentConfig = string.Empty;
            var filePath = configManager.GetFileBypassingCache("/etc/sysconfig/", "syslog", true);
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                currentConfig = File.ReadAllText(filePath);
            }

            // An exact text match counts as already configured, so no write is made.
            if (currentConfig == newConfig)
            {
                return true;
            }

            return configManager.SetFileBypassingCache("/etc/sysconfig/", "syslog", newConfig);
        }

        /// <summary>
        /// Writes every key =&gt; mapping pair of the working zone mapping table to the debug
        /// output, then a blank line.
        /// </summary>
        public void DebugOutputEventMapping()
        {
            Logger.TraceInformation("Mapping");
            foreach (var key in m_htZoneIOLinkingMappings.Keys)
            {
                DebugMethodContext.Output.AppendLine(string.Format("{0} => {1}", key, m_htZoneIOLinkingMappings[key]));
            }
            DebugMethodContext.Output.AppendLine();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Only the A/D and EEPROM query actions are handled, both synchronously, before the
        /// completed task is returned; any other action is ignored. UnitGuid.Value throws
        /// InvalidOperationException when the unit has no guid.
        /// </summary>
        public override Task DoAction(string strXmlAction)
        {
            var objDsProxy = Proxy;
            var guidUnit = UnitGuid.Value;

            VertXSpecificAction oDeSerializedXmldAction = VertXSpecificActionBuilder.Deserialize(strXmlAction);

            if (oDeSerializedXmldAction is QueryADValueAction oADValueAction)
            {
                DoQueryADValueAction(guidUnit, oADValueAction);
                return Task.FromResult(true);
            }

            if (oDeSerializedXmldAction is QueryEEPROMAction oEepromValueAction)
            {
                DoQueryEEPROMAction(guidUnit, oEepromValueAction);
                return Task.FromResult(true);
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Sets the lockdown flag. Engaging also clears the auto-unlock override of every door of
        /// the unit on the entity manager's queue and waits for that to finish. A schedule sync is
        /// requested unless onlyIfDifferent is set and nothing changed. For example, engaging an
        /// already locked unit with onlyIfDifferent clears the overrides again but requests nothing
        /// and returns false.
        /// </summary>
        public Task<bool> EngageLockdownAsync(bool engage, bool onlyIfDifferent)
        {
            var changed = ConfigManager.ScheduleConfig.Lockdown != engage;
            ConfigManager.ScheduleConfig.Lockdown = engage;

            if (engage)
            {
                VoidDelegate work = () =>
                {
                    foreach (var doorGuid in ProxyUnit.Doors)
                    {
                        var door = Proxy.EntityManager.GetEntity<IBODoor>(doorGuid);
                        if (door != null)
                        {
                            door.AutoUnlockOverride = null;
                        }
                    }
                    Proxy.EntityManager.SafeUpdateDS();
                };
                Proxy.EntityManager.QueueAndWaitUpdateWorkItem(work);
            }
            if (!onlyIfDifferent || changed)
            {
                RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.UpdateScheduleConfiguration);
                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Same steps as EngageLockdownAsync, returning the result directly.
        /// </summary>
        public bool EngageLockdown(bool engage, bool onlyIfDifferent)
        {
            var changed = ConfigManager.ScheduleConfig.Lockdown != engage;
            ConfigManager.ScheduleConfig.Lockdown = engage;

            if (engage)
            {
                VoidDelegate work = () =>
                {
                    foreach (var doorGuid in ProxyUnit.Doors)
                    {
                        var door = Proxy.EntityManager.GetEntity<IBODoor>(doorGuid);
                        if (door != null)
                        {
                            door.AutoUnlockOverride = null;
                        }
                    }
                    Proxy.EntityManager.SafeUpdateDS();
                };
                Proxy.EntityManager.QueueAndWaitUpdateWorkItem(work);
            }
            if (!onlyIfDifferent || changed)
            {
                RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.UpdateScheduleConfiguration);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns an extension only for a descriptor with this unit's serial. It searches a copy
        /// of the list by UniqueID and returns null when nothing matches.
        /// </summary>
        public override IInputExtension GetInputExtension(IInput oInputDesc)
        {
            InputDescriptor desc = oInputDesc as InputDescriptor;
            if (desc.DeviceSerial.Equals(CurrentDescriptor.SerialNumber))
            {
                foreach (VertXInputExtension inputEx in InputExtensions.ToArray())
                {
                    if ((inputEx.Descriptor as InputDescriptor).UniqueID.Equals(desc.UniqueID))
                    {
                        return inputEx;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetInputExtension, over the outputs.
        /// </summary>
        public override IOutputExtension GetOutputExtension(IOutput oOutputDesc)
        {
            OutputDescriptor desc = oOutputDesc as OutputDescriptor;
            if (desc.DeviceSerial.Equals(CurrentDescriptor.SerialNumber))
            {
                foreach (OutputExtension outputEx in OutputExtensions.ToArray())
                {
                    if ((outputEx.Descriptor as OutputDescriptor).UniqueID.Equals(desc.UniqueID))
                    {
                        return outputEx;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetInputExtension, over the readers.
        /// </summary>
        public override IReaderExtension GetReaderExtension(IReader oReaderDesc)
        {
            ReaderDescriptor desc = oReaderDesc as ReaderDescriptor;
            if (desc.DeviceSerial.Equals(CurrentDescriptor.SerialNumber))
            {
                foreach (ReaderExtension readerEx in ReaderExtensions.ToArray())
                {
                    if ((readerEx.Descriptor as ReaderDescriptor).UniqueID.Equals(desc.UniqueID))
                    {
                        return readerEx;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the unit via software.
        /// </summary>
        public override void ResetUnit()
        {
            // The disconnect is raised right after the reboot request, without waiting for the
            // unit to go down.
            CommunicationClient.RebootUnit();
            RaiseDisconnected("ResetUnit");
        }

        /// <summary>
        /// Runs in the background and never reports failure. Only undecoded Wiegand credentials are
        /// dumped, into a folder under the application directory named Diagnostic\YYYYMMDD-hhmmss_
        /// followed by the MAC in path form. The raw bits go through SwitchBytesSynergisToVertX
        /// before ConfigManager writes the files.
        /// </summary>
        public override void SaveDeviceState(DateTime timestamp, Sentinel.Common.Interfaces.Credentials.ICredential credential)
        {
            Task.Run(() =>
            {
                try
                {
                    if (credential is TUndecodedWiegand)
                    {
                        var dirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                            $"{"Diagnostic"}\\{timestamp.Year:d4}{timestamp.Month:d2}{timestamp.Day:d2}-{timestamp.Hour:d2}{timestamp.Minute:d2}{timestamp.Second:d2}_{VertXFileLocation.ConvertMacAddressToValidPathFormat(VertXWrapper.ShortMacAddress)}");
                        if (!Directory.Exists(dirPath))
                        {
                            try
                            {
                                Directory.CreateDirectory(dirPath);
                            }
                            catch (Exception)
                            {
                                // If the folder cannot be created, nothing is dumped.
                                return;
                            }
                        }
                        try
                        {
                            var tw = credential as TUndecodedWiegand;
                            var sockwata = CredentialConversion.SwitchBytesSynergisToVertX(tw.RawData, (int)tw.BitLength);
                            ConfigManager.DumpDiagnosticFiles(dirPath, sockwata);
                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Updates an Input Descriptor.
        /// </summary>
        /// <param name="szUniqueID">The unique address of the input.</param>
        /// <param name="szXml">The xml that define the input.</param>
        public override void UpdateInputDescriptor(string szUniqueID, string szXml)
        {
            // Only the first input with a matching id gets the XML; a missing id is traced as a
            // warning.
            foreach (VertXInputExtension inputEx in InputExtensions.ToArray())
            {
                if ((inputEx.Descriptor as InputDescriptor).UniqueID == szUniqueID)
                {
                    Logger.TracePerformance("<{0}> Found input {1}. Applying settings.", ShortMac, szUniqueID);
                    inputEx.ApplySettings(szXml);
                    return;
                }
            }
            Logger.TraceInformation("Warning: Could not find input {0}", szUniqueID);
        }

        /// <summary>
        /// Updates an Output Descriptor.
        /// </summary>
        /// <param name="szUniqueID">The output id.</param>
        /// <param name="szXml">The xml to apply.</param>
        public override void UpdateOutputDescriptor(string szUniqueID, string szXml)
        {
            // Unlike the input version, this iterates the live collection and stays silent when no
            // output matches.
            foreach (OutputExtension outputEx in OutputExtensions)
            {
                if ((outputEx.Descriptor as OutputDescriptor).UniqueID == szUniqueID)
                {
                    outputEx.ApplySettings(null, szXml);
                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing before OnWorkflowCompleted has created the EEPROM manager, or after Dispose
        /// has cleared it.
        /// </summary>
        internal void ClearEEPROMCache()
        {
            if (m_oEEPROM != null)
                m_oEEPROM.ClearAll();
        }

        public override void ClearCachedEEPROMSettings(List<Descriptor.EEPROMInterface> eepromInterfaces)
        {
            if (m_oEEPROM != null)
            {
                m_oEEPROM.ClearCachedEEPROMSettings(eepromInterfaces);
            }
        }

        public override void ClearCachedEEPROMSetting(BoardType type, int interfaceID, ushort address)
        {
            if (m_oEEPROM != null)
            {
                m_oEEPROM.ClearCachedEEPROMSetting(type, interfaceID, address);
            }
        }

        /// <summary>
        /// Reports 0 writes while no EEPROM manager exists.
        /// </summary>
        public override uint GetEEPROMWriteCount(int interfaceID, ushort eepromAddress)
        {
            if (m_oEEPROM == null)
                return 0;
            return m_oEEPROM.GetEEPROMWriteCount(interfaceID, eepromAddress);
        }

        /// <summary>
        /// A failure is only traced; callers are not told whether discovery was triggered.
        /// </summary>
        public void TriggerAddUnconfigured()
        {
            OnTrace("Sending web request to trigger interface discovery.");
            try
            {
                VertxSetupAccessor.addUnconfigured(CurrentDescriptor.StaticIP.ToString(), CurrentDescriptor.WebAdminPassword, ValidationCallback);
                OnTrace("Trigger discovery finished.");
            }
            catch (Exception e)
            {
                OnTrace($"Trigger discovery failed. Connected interface boards might not be reflected accurately. {e}");
            }
        }

        /// <summary>
        /// Gets the schedule configuration lockdown value.
        /// </summary>
        /// <returns></returns>
        public override bool GetScheduleConfigLockdown()
        {
            return ConfigManager.ScheduleConfig.Lockdown;
        }

        #region Queries

        /// <summary>
        /// Reads A/D values only while connected and stores each one in the descriptor. An
        /// exception for one entry is ignored and the loop moves on. A null or invalid reply
        /// returns from the method at that point.
        /// </summary>
        private void DoQueryADValueAction(Guid guidUnit, QueryADValueAction oADValueAction)
        {
            if (!m_fIsConnected)
                return;

            bool fUpdated = false;
            foreach (QueryADValueAction.InterfaceAndAddress ioOption in oADValueAction.Query)
            {
                try
                {
                    ReadA2DResponse reponseA2d = null;
                    if (m_oVertXManager != null)
                    {
                        reponseA2d = m_oVertXManager.QueryA2D(
                            ioOption.InterfaceID,
                            ioOption.Address);
                    }

                    if (reponseA2d == null)
                        return;
                    if (!reponseA2d.IsValid)
                        return;

                    CurrentDescriptor.SetA2DValue(
                        ioOption.InterfaceType,
                        ioOption.InterfaceID,
                        ioOption.Address,
                        (ushort)reponseA2d.CurrentADValue);

                    fUpdated = true;
                }
                catch (Exception) { }
            }

            if (fUpdated)
            {
                if (Logger.IsDebugEnabled)
                    Logger.TraceDebug("DoQueryADValueAction: Performed update for unit {0}", guidUnit);
                RaiseExtensionDescriptorUpdated();
            }
        }

        /// <summary>
        /// Reads each requested EEPROM address from the manager's hardware copy. A byte setting is
        /// widened to ushort, a word setting is kept as is, and other setting types are ignored.
        /// Exceptions per entry are swallowed, and the descriptor update is raised once if anything
        /// was stored.
        /// </summary>
        private void DoQueryEEPROMAction(Guid guidUnit, QueryEEPROMAction oEEPROMAction)
        {
            bool fUpdated = false;

            if (m_fIsConnected)
            {
                foreach (QueryEEPROMAction.InterfaceAndAddress ioOption in oEEPROMAction.Query)
                {
                    try
                    {
                        var value = m_oEEPROM.Get(MemoryType.Hardware, ioOption.InterfaceID, CurrentDescriptor.IsEdgeEvo, ioOption.Address);
                        if (value is ByteSetting byteValue)
                        {
                            CurrentDescriptor.SetEEPROMSetting(
                                ioOption.InterfaceType,
                                ioOption.InterfaceID,
                                ioOption.Address,
                                (ushort)byteValue.Value);
                            fUpdated = true;
                        }
                        else if (value is WordSetting wordValue)
                        {
                            CurrentDescriptor.SetEEPROMSetting(
                                ioOption.InterfaceType,
                                ioOption.InterfaceID,
                                ioOption.Address,
                                wordValue.Value);
                            fUpdated = true;
                        }
                    }
                    catch (Exception) { }
                }
            }

            if (fUpdated)
            {
                RaiseExtensionDescriptorUpdated();
            }
        }
        #endregion

        // get the local address to tell the VertX manager to connect back to the host (encrypted comms)
        private string GetVertXHostAddress(IPAddress oLocalBindAddress)
        {
            String szVertXHostAddress = oLocalBindAddress.ToString();

            var endpoint = CommunicationClient.LocalEndPoint;
            if (endpoint != null && endpoint.Address != null)
                szVertXHostAddress = endpoint.Address.ToString();

            return szVertXHostAddress;
        }

        // Loads the zone IO linking mappings of the unit and the event ids of each fully mapped zone.
        private void LoadZoneIOLinkingMap()
        {
            // Both tables are cleared first, so a missing unit or mapping list leaves them empty.
            m_htOriginalZoneIOLinkingMappings.Clear();
            m_htZoneIOLinkingMappings.Clear();

            var unit = ProxyUnit;
            if (unit == null)
                return;

            var mappings = unit.ZoneLinkingMappings;
            var zoneMessageIds = new Hashtable();
            if (mappings == null)
                return;

            foreach (IZoneLinkingMapping item in mappings)
            {
                var mapping = (ZoneLinkingMapping)item;
                try
                {
                    // A duplicate MessageId makes Hashtable.Add throw, and the catch skips that
                    // mapping.
                    m_htOriginalZoneIOLinkingMappings.Add(mapping.MessageId, mapping);
                    m_htZoneIOLinkingMappings.Add(mapping.MessageId, mapping);
                    if (!zoneMessageIds.ContainsKey(mapping.ZoneGuid))
                    {
                        zoneMessageIds.Add(mapping.ZoneGuid, new List<string>());
                    }
                    (zoneMessageIds[mapping.ZoneGuid] as List<string>).Add(mapping.MessageId);
                }
                catch
                {
                }
            }

            foreach (Guid zoneGuid in zoneMessageIds.Keys)
            {
                var messageIds = zoneMessageIds[zoneGuid] as List<string>;
                // Only zones with exactly five mapping ids get event ids; all others are skipped.
                if (messageIds.Count != 5)
                    continue;

                ZoneStateInfo stateInfo;
                // An existing state entry is reused, so states already tracked for a zone are kept
                // and only its event ids are replaced.
                if (ZoneStates.ContainsKey(zoneGuid))
                {
                    stateInfo = ZoneStates[zoneGuid] as ZoneStateInfo;
                }
                else
                {
                    stateInfo = new ZoneStateInfo();
                    ZoneStates.Add(zoneGuid, stateInfo);
                }

                // Ids are sorted numerically and handed out in ascending order: 12, 10, 14, 11, 13
                // give Normal 10, Active 11, Trouble 12, Armed 13 and Disarmed 14. A non-numeric
                // id throws FormatException out of the method.
                var eventIds = messageIds.Select(id => Convert.ToInt32(id)).ToList();
                eventIds.Sort();
                stateInfo.NormalEventId = eventIds[0].ToString();
                stateInfo.ActiveEventId = eventIds[1].ToString();
                stateInfo.TroubleEventId = eventIds[2].ToString();
                stateInfo.ArmedEventId = eventIds[3].ToString();
                stateInfo.DisarmedEventId = eventIds[4].ToString();
            }
        }

        /// <summary>
        /// A restart of the HttpMonitor task kicks the tamper debounce when one exists; other tasks
        /// are ignored.
        /// </summary>
        private void m_oVertXManager_OnTaskStarted(GatewayTask eTask)
        {
            if (eTask == GatewayTask.HttpMonitor)
            {
                if (m_oTamperDebounceOnTaskRestart != null)
                {
                    m_oTamperDebounceOnTaskRestart.Kick();
                }
            }
        }


        /// <summary>
        /// Called by the extension manager to download (initiates the download, does not 'wait' on download)
        /// the offline logs and if any, it adds them to the offline log list.
        /// </summary>
        /// <returns>indicates if the download has started successfully</returns>
        public override async Task<OfflineLogsDownloadResult> ProcessOfflineLogs(CancellationToken cancel)
        {
            m_startedToProcessOfflineLogs = true;
            Logger.TraceDebug("ProcessOfflineLogs START");
            var fResult = false;
            var lstAccessLogs = new List<OfflineLogEntry>();
            var inputStateLogs = new List<Synergis.Common.Interfaces.DeviceExtension.InputStateLog>();

            try
            {
                // Works only with a connected manager and a known unit guid. Otherwise the method
                // returns Success false with empty lists.
                if (m_oVertXManager != null && m_oVertXManager.IsConnected)
                {
                    if (UnitGuid.HasValue)
                    {
                        var guidUnit = UnitGuid.Value;
                        VertXApi.UploadCurrentMessages(this);

                        // The offline logs are reported as alarms after the upload request.
                        // Wait until no new offline alarm has been received for twice the configured sleep period before processing them.
                        if (!m_dateLastAlarmReceivedForOfflineEventsProcessing.HasValue)
                        {
                            m_dateLastAlarmReceivedForOfflineEventsProcessing = DateTime.UtcNow;
                        }

                        // From here the result is a success unless an exception reaches the catch.
                        fResult = true;

                        // Check to see if more events are added, offline logs are reported in bulk.
                        TimeSpan durationSinceLastAlarmReceivedForOfflineEventsProcessing = new TimeSpan(0);
                        TimeSpan gracePeriod = VertXConfiguration.Config.UploadCurrentMessagesOfflineLogSleep;

						// With a 500 ms grace period and no new alarm, the loop sleeps twice,
						// about 1000 ms in total. Each new offline alarm moves the reference time
						// forward. A zero grace period skips the loop.
						int nWaitForAlarms = (int)gracePeriod.TotalMilliseconds*2;
						while (durationSinceLastAlarmReceivedForOfflineEventsProcessing.TotalMilliseconds < nWaitForAlarms)
						{
							await Task.Delay(VertXConfiguration.Config.UploadCurrentMessagesOfflineLogSleep);
							durationSinceLastAlarmReceivedForOfflineEventsProcessing = m_dateLastAlarmReceivedForOfflineEventsProcessing.HasValue ? DateTime.UtcNow - m_dateLastAlarmReceivedForOfflineEventsProcessing.Value : new TimeSpan(0);
						}
                        Logger.TraceDebug("Finished waiting for OffLine events.");
						List<EventLogMessage> filteredOfflineLogs = GetOfflineLogs();
						Logger.TraceDebug($"OffLine events to process {filteredOfflineLogs.Count}.");
						if (filteredOfflineLogs.Count > 0)
                        {
                            // The database configuration is loaded on demand; if it is still not
                            // ready, no log is converted.
                            if (!ConfigManager.DatabaseConfig.DatabaseReady)
                            {
                                await ConfigManager.DatabaseConfig.RetrieveConfigAsync(cancel);
                            }

                            if (ConfigManager.DatabaseConfig.DatabaseReady)
                            {
                                // The following blocks are independent from each other:
                                // IOEvents/Alarms generates zone input state changes that need to be processed while card events and logs are processed
                                // Input state changes need to be processed separateley since they are not OfflineLogs on the transport layer.
                                // From there they are also handled differently:
                                //  - Card events correspond to IOEvents, those events are used to compute AccessDecision and create the OfflineLogs
                                //  - Alarms do not generate OfflineLogs, but rather they have dedicated entries and are sent when the unit is offline
                                filteredOfflineLogs.ForEach(log =>
                                {
                                    // Invalid logs are skipped. For a valid log the three
                                    // conversions below are independent, so one log can yield an
                                    // access record, input states and a zone event.
                                    if (log.IsValid)
                                    {
                                        // This can be done async since its state is purely about the reader topology, so for SHC4 validation is asynchronous
                                        if (log is ReaderEventLogMessage)
                                        {
                                            (log as ReaderEventLogMessage).SetReaders(CurrentDescriptor.Readers);
                                        }

                                        if (log.QualifiesAsOfflineLog) // Generates access decision/log
                                        {
                                            if (log is IAccessLogConvertible accessLog && accessLog.ConvertToAccessLog(this) is OfflineLogEntry.AccessDecision access)
                                            {
                                                lstAccessLogs.Add(access);
                                            }
                                        }

                                        if (log is IInputStateConvertible inputStateConvertible) // Generates input status log
                                        {
                                            inputStateConvertible.UpdateInputState(this, log.MessageTime, inputStateLogs);
                                        }

                                        if (log is IIOEventNumber) //Generates zone state changed log
                                        {
                                            // Looks up the zone mapping by event number in the
                                            // original mapping table. A missing key gives null
                                            // from the Hashtable, and the log produces no zone
                                            // event.
                                            ZoneLinkingMapping oZoneLinkingMapping = m_htOriginalZoneIOLinkingMappings[(log as IIOEventNumber).IOEventNumber.ToString()] as ZoneLinkingMapping;
                                            if (oZoneLinkingMapping != null)
                                            {
                                                if (!UnitGuid.Equals(Guid.Empty))
                                                {
                                                    var stateChanged = false;
                                                    // A zone without state info counts as changed.
                                                    // Otherwise the state is updated unless the mapping
                                                    // reacts only to active transitions, and an
                                                    // InvalidOperationException from either step leaves
                                                    // it unchanged.
                                                    var oStateInfo = m_htZoneStates[oZoneLinkingMapping.ZoneGuid] as ZoneStateInfo;
                                                    if (oStateInfo != null)
                                                    {
                                                        try
                                                        {
                                                            if (IsEventBlockedBecauseOnlyResponsiveToActiveTransition(oZoneLinkingMapping, log) == false)
                                                            {
                                                                UpdateZoneState(oZoneLinkingMapping, oStateInfo, false, out stateChanged);
                                                            }
                                                        }
                                                        catch (InvalidOperationException){ }
                                                    }
                                                    else
                                                        stateChanged = true;

                                                    // A zone event is logged only for a mapping with a
                                                    // nonzero EventId whose state changed.
                                                    if (oZoneLinkingMapping.EventId != 0 && stateChanged)
                                                    {
                                                        lstAccessLogs.Add(new OfflineLogEntry.ZoneEvent.ZoneEventRaised(log.MessageTime, oZoneLinkingMapping.ZoneGuid, guidUnit, oZoneLinkingMapping.EventId));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                if (!IsDisposed)
                    Logger.TraceDebug($"An exception occurred while processing offline logs: {exception}");
                fResult = false;
            }
            finally
            {
                // The event is set even after a failure, so waiters in
                // TryGetSynchronizationWorkflow can proceed. This is skipped once disposed because
                // Dispose has already set and closed the event.
                if (!IsDisposed)
                {
                    m_dateOfflineToOnlineTransition = DateTime.UtcNow;
                    Logger.TraceDebug("ProcessOfflineLogs END");
                    m_eventOfflineLogProcessed.Set();
                }
            }
            // Access and zone records share LogEntries, while input state changes travel
            // separately in InputLogEntries.
            return new OfflineLogsDownloadResult
            {
                Success = fResult,
                InputLogEntries = inputStateLogs,
                LogEntries = lstAccessLogs.ToArray()
            };
        }

        public string RequestDumpCardFile()
        {
            // Blocks on the task; a failure surfaces as an AggregateException from Result.
            return ((Api.Configurations.Database)ConfigManager.DatabaseConfig).RequestDumpCardFile().Result;
        }

        /// <summary>
        /// Used for the HTTPS calls to the unit. Simulated units are accepted outright, and senders
        /// other than HttpWebRequest are rejected. The first certificate seen has its public key
        /// stored in CertificateID, and later certificates must have exactly that key.
        /// TryInstallFirmware clears CertificateID, so the key the unit presents after an upgrade
        /// is stored again.
        /// </summary>
        protected override bool ValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (IsSimulatedUnit)
            {
                return true;
            }

            var messagehandler = sender as HttpWebRequest;
            if (messagehandler == null)
            {
                return false;
            }

            if (String.IsNullOrEmpty(CurrentDescriptor.CertificateID))
            {
                //This instance is the first connection
                CurrentDescriptor.CertificateID = certificate.GetPublicKeyString();
                return true;
            }


            var tempResult = CurrentDescriptor.CertificateID == certificate.GetPublicKeyString();
            if (!tempResult)
            {
                Logger.TraceError("CertificateID mismatch");
            }
            return tempResult;
        }

        #endregion
    }
}
