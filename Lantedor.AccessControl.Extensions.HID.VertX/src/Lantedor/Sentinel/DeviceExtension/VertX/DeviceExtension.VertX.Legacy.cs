/*
 * Connects to and drives one access-control unit, which it reaches through three channels: a
 * command channel that is either SSH or Telnet, a file transfer client that is either SCP or FTP,
 * and the VertXApiWrapper event stream. ConnectAsync opens the channels, checks and rewrites the
 * unit's configuration files, and starts the wrapper. The wrapper's Connected event then starts an
 * InitializationWorkflow. That workflow's discovery and completion events build the device
 * extensions, refresh the EEPROM values and finally call OnConnected, which completes the
 * m_connectionResult task that ConnectAsync is awaiting. Alarms arriving while not online are
 * queued and later turned into log entries by ProcessOfflineLogs. The connection flag, that queue
 * and its timestamps are shared under m_objLock. Dispose tears everything down step by step.
 */
using Lantedor.AccessControl.Extensions;
using Lantedor.AccessControl.Extensions.HID.VertX;
using Lantedor.AccessControl.Extensions.HID.VertX.Api.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Actions;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Queries;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.SSH;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.VertXInfo;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.AccessControl.Extensions.HID.VertX.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.Interop;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Interfaces.Devices;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Common.Define;
using Lantedor.Sentinel.Common;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Enumerations;
using static Lantedor.Sentinel.Common.Extensions;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using static Lantedor.Sentinel.Common.XmlBusinessObjects.Unit.XmlUnit;
using Lantedor.Sentinel.Credentials;
using Lantedor.Sentinel.DeviceExtension.VertX.Api;
using Lantedor.Sentinel.DeviceExtension.VertX.Api.Responses;
using Lantedor.Sentinel.DeviceExtension.VertX.DataModel;
using Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers;
using Lantedor.Sentinel.DeviceExtension.VertX.Workflow;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Synergis.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Routables;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Routables.Notifications;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using InputState = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses.InputState;
using UnitStatistics = Lantedor.Synergis.Routables.Notifications.UnitStatisticsType;

namespace Lantedor.Sentinel.DeviceExtension.VertX
{
    /// <summary>
    /// Class Extension. Implements the device extension
    /// </summary>
    public class Extension : ExtensionBase, ISupportLockdown
    {
        /// <summary>
        /// Built in the constructor and subscribed right away; Dispose unsubscribes it and sets it
        /// to null, which is why many members check it for null before use.
        /// </summary>
        private Api.VertXApiWrapper m_oVertXManager;
        /// <summary>
        /// Exists only between OnVertXConnected, which creates and subscribes it, and
        /// OnWorkflowCompleted, which unsubscribes it and drops it, so each new connection gets a
        /// fresh workflow.
        /// </summary>
        private Workflow.InitializationWorkflow m_oWorkflow;
        /// <summary>
        /// Created lazily by the VertXTaskManager getter, which also attaches the task-started
        /// handler; UnsubscribeTaskManager and the getter both treat null as "not created yet".
        /// </summary>
        private TaskManager m_vertxTaskManager;
        /// <summary>
        /// Filled in ConnectAsync by PostFirmwareUpgradeOperationsRequired before the wrapper is
        /// started; OnVertXConnected and the end of ConnectAsync read its InterfaceUpdate flag, so
        /// it must be assigned before either runs.
        /// </summary>
        private PostFirmwareUpgradeOperations m_PostFwUpgradeOperationRequirements;

        /// <summary>
        /// Returns a client that is never null: it starts as NullFileTransferClient, ConnectAsync
        /// only replaces it with a non-null client, and Dispose swaps in a fresh
        /// NullFileTransferClient before disposing the old one.
        /// </summary>
        internal IFileTransferClient FileTransferClient => m_fileTransferClientNeverNull;
        private IFileTransferClient m_fileTransferClientNeverNull = new NullFileTransferClient();

        /// <summary>
        /// Keeps the same never-null rule for the command channel. Assigning null stores a
        /// NullCommunicationClient, so callers such as Disconnect or ResetUnit can use the property
        /// without checks, even before a connection or after Dispose.
        /// </summary>
        internal ICommunicationClient CommunicationClient
        {
            get => m_communicationClientNeverNull;
            private set
            {
                if (value == null)
                {
                    m_communicationClientNeverNull = new NullCommunicationClient();
                    return;
                }
                m_communicationClientNeverNull = value;
            }
        }
        private ICommunicationClient m_communicationClientNeverNull = new NullCommunicationClient();

        /// <summary>
        /// Raw alarm strings received while the unit is not reporting online events.
        /// OnVertXAlarmRaised appends to it and ProcessOfflineLogs swaps it for an empty list, both
        /// while holding m_objLock.
        /// </summary>
        protected List<string> m_lstOfflineLogs = new List<string>();
        /// <summary>
        /// Guards m_fIsConnected, m_lstOfflineLogs and the offline-log timestamps, so alarm
        /// callbacks, connect and disconnect callbacks and ProcessOfflineLogs see them
        /// consistently.
        /// </summary>
        protected readonly object m_objLock = new object();

        /// <summary>
        /// On first access the getter builds the task manager with the short MAC and the command
        /// channel current at that moment, then hooks m_oVertXManager_OnTaskStarted. ConnectAsync
        /// reads it only after it has assigned the real command channel.
        /// </summary>
        public override TaskManagerBase VertXTaskManager
        {
            get
            {
                if (m_vertxTaskManager == null)
                {
                    m_vertxTaskManager = new TaskManager(CurrentDescriptor.MacAddressShort, CommunicationClient);
                    SubscribeTaskManager();
                }
                return m_vertxTaskManager;
            }
        }

        public override VertXApiBase VertXWrapper => m_oVertXManager;

        /// <summary>
        /// Event triggered when a pending action has been completed
        /// </summary>
        public EventHandler<ActionCompletedEventArgs> ActionCompleted;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="proxy">The IDatastoreProxy used to access the data</param>
        /// <param name="dataModel">The Sentinel dataModel entity provider</param>
        /// <param name="oDescriptor">The descriptor of the extension</param>
        public Extension(IDatastoreProxy? proxy, IAccessControlDataModel? dataModel, AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor oDescriptor, IOutPortOfExtensionEvents eventTarget, string? creationSource)
            : base(proxy, dataModel, oDescriptor, eventTarget, creationSource)
        {
            // Any failure while building the wrapper, the configuration manager or the logger is
            // traced with the descriptor's UniqueID and rethrown, so the caller never receives a
            // half-built extension. The logger is bound to the configuration manager's
            // VertXManager, so the wrapper must exist first.
            try
            {
                m_oVertXManager = new Api.VertXApiWrapper(this);
                m_oConfigManager = new AccessControl.Extensions.HID.VertX.Api.Configurations.ConfigurationManager(s_cardBuilder, m_oVertXManager, this, this.Proxy, DataModel);

                Logger = EtwLog.LogManager.CreateInstanceLogger<VertXLogger>(this, "VertXExtension", VertXLogger.Log, ConfigManager.VertXManager);

                SubscribeVertXApiWrapper();
            }
            catch (Exception e)
            {
                var context = oDescriptor?.UniqueID ?? String.Empty;
                OnTrace($"Creation of VertX extension {context} failed: {e}");
                throw;
            }

            // Runs after the try block because it needs m_oConfigManager, which exists only once
            // the block above has succeeded.
            SubscribeConfigurationManager();

            // A first connection info taken from the stored descriptor (static IP with
            // CommandPort, credentials, seed, translated host, secure mode). ConnectAsync later
            // replaces it with the caller's connection info.
            m_oConnectionInfo = new AccessControl.Extensions.HID.VertX.DataModel.VertXInfo.VertXExtensionConnectionInfo(
                new IPEndPoint(base.CurrentDescriptor.StaticIPAddress, base.CommandPort),
                base.CurrentDescriptor.Username,
                base.CurrentDescriptor.Password,
                base.CurrentDescriptor.SharedSeed,
                base.CurrentDescriptor.TranslatedHostAddress,
                base.CurrentDescriptor.SecureMode);
        }

        /// <summary>
        /// Disposes the Extension
        /// </summary>
        /// <param name="fDisposing">Specify if the dispose was called explicitly</param>
        protected override void Dispose(bool fDisposing)
        {
            // IsDisposed is set before any teardown, so a second call and handlers checking
            // IsDisposed stop at once. Clearing m_fIsConnected early makes DoQueryADValueAction
            // and DoQueryEEPROMAction return without touching the unit.
            if (!IsDisposed)
            {
                IsDisposed = true;
                m_fIsConnected = false;
                Logger.TraceDebug(new TraceEntry
                {
                    Message = $"Dispose: Disposing of the extension {CurrentDescriptor.Nickname}",
                    DetailedMessage = Environment.StackTrace
                });
                // Managed teardown only happens on explicit disposal. Each step has its own
                // try/catch so that a failure in one part is traced and the remaining parts are
                // still released.
                if (fDisposing)
                {
                    m_objThreadPool?.Dispose(2000);
                    // The extension is removed from the shared ExtensionManager before its parts
                    // are disposed, so the manager stops dispatching to an extension that is going
                    // away.
                    ExtensionManager.Instance.UnregisterExtension(this);

                    try
                    {
                        // Unsubscribing happens before Dispose so no Trace or IsCorrupted callback
                        // can reach this object while the configuration manager is being torn
                        // down.
                        if (m_oConfigManager != null)
                        {
                            UnsubscribeConfigurationManager();
                            m_oConfigManager.Dispose();
                            m_oConfigManager = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        OnTrace(ex.ToString());
                    }

                    try
                    {
                        if (m_oTamperDebounceOnTaskRestart != null)
                        {
                            m_oTamperDebounceOnTaskRestart.Dispose();
                            m_oTamperDebounceOnTaskRestart = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        OnTrace(ex.ToString());
                    }

                    try
                    {
                        if (m_oVertXManager != null)
                        {
                            UnsubscribeVertXApiWrapper();
                            m_oVertXManager.Dispose();
                            m_oVertXManager = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        OnTrace(ex.ToString());
                    }

                    try
                    {
                        // The handler is removed, then the field gets a placeholder, and only then
                        // is the old client disposed. Any code reading CommunicationClient from
                        // now on sees the null client instead of a disposed one.
                        UnsubscribeCommunicationClient();
                        var commClient = m_communicationClientNeverNull;
                        m_communicationClientNeverNull = new NullCommunicationClient();
                        commClient.Dispose(true);
                    }
                    catch (Exception ex)
                    {
                        OnTrace(ex.ToString());
                    }

                    try
                    {
                        // Same swap-then-dispose order as the command channel, keeping
                        // FileTransferClient never null.
                        var fileTransferClient = m_fileTransferClientNeverNull;
                        m_fileTransferClientNeverNull = new NullFileTransferClient();
                        fileTransferClient.Dispose();
                    }
                    catch (Exception ex)
                    {
                        OnTrace(ex.ToString());
                    }

                    try
                    {
                        // Setting the event before closing it wakes any thread still waiting for
                        // offline-log processing, so it does not stay blocked on a handle that is
                        // about to close.
                        m_eventOfflineLogProcessed.Set();
                        m_eventOfflineLogProcessed.Close();
                    }
                    catch (Exception ex)
                    {
                        OnTrace(ex.ToString());
                    }

                    try
                    {
                        UnsubscribeTaskManager();
                    }
                    catch (Exception ex)
                    {
                        OnTrace(ex.ToString());
                    }

                    try
                    {
                        if (m_oDhcpDiscoEvent != null)
                        {
                            m_oDhcpDiscoEvent.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        OnTrace(ex.ToString());
                    }

                    if (m_oEEPROM != null)
                    {
                        m_oEEPROM.Dispose();
                        m_oEEPROM = null;
                    }

                    try
                    {
                        Logger.TraceDebug("Extension: dispose: InputExtensions");
                        // The lists are copied with ToArray before iterating, so disposing an
                        // extension that changes its parent list cannot break the loop.
                        if (m_arrInputs != null)
                            foreach (VertXInputExtension oInput in m_arrInputs.ToArray())
                                oInput.Dispose();
                        if (m_hardwareTamperInputs != null)
                            foreach (VertXInputExtension oInput in m_hardwareTamperInputs.ToArray())
                                oInput.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.TraceDebug("Error while disposing the input extensions, " + ex);
                    }

                    try
                    {
                        Logger.TraceDebug("Extension: dispose: OutputExtensions");
                        if (m_arrOutputs != null)
                            foreach (OutputExtension oOutput in m_arrOutputs.ToArray())
                                oOutput.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.TraceDebug("Error while disposing the output extensions, " + ex);
                    }

                    try
                    {
                        Logger.TraceDebug("Extension: dispose: ReaderExtensions");
                        if (m_arrReaders != null)
                            foreach (ReaderExtension oReader in m_arrReaders.ToArray())
                                oReader.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.TraceDebug("Error while disposing the reader extensions, " + ex);
                    }

                    try
                    {
                        Logger.TraceDebug("Extension: dispose: unsubscribing entity invalidates");
                        // Detaches the handler that ConnectAsync attaches at its very end.
                        Proxy.EntityManager.EntityInvalidated -= EntityManager_DeviceInvalidated;
                    }
                    catch (Exception ex)
                    {
                        Logger.TraceDebug("Error while unsubscribing entity invalidates, " + ex);
                    }

                    // The logger is disposed last and replaced by NullLogger, so any trace made
                    // afterwards, including inside base.Dispose, does nothing.
                    var oldLogger = Logger;
                    ((IDisposable)oldLogger)?.Dispose();

                    Logger = GlobalLogManager.NullLogger;
                }
            }
            // The base class is always called, whether or not this instance was already disposed.
            base.Dispose(fDisposing);
        }

        /// <summary>
        /// Called when the extension connection with the unit is established
        /// </summary>
        private void OnConnected()
        {
            // Truncates the connection time to whole seconds, for example 12:30:45.678 becomes
            // 12:30:45.000, so logs stamped earlier in the same second still count as after the
            // connection.
            var now = DateTime.UtcNow;
            // Ensuring we remove the milliseconds so that we avoid missing logs within the same second of initialization after the logs are processed.
            m_unitConnectedDateTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc);

            if (!IsDisposed)
            {
                OnTrace("OnConnected");

                lock (m_objLock)
                {
                    // Checked again inside the lock so that, among concurrent callers, only the
                    // first one on a live, not-yet-connected extension resets zones, requests a
                    // sync and registers the extension.
                    if (!IsDisposed && (m_fIsConnected == false))
                    {
                        m_fIsConnected = true;
                        ResetZonesStates();

                        // When the local file cache folder was just created, nothing is cached
                        // locally, so a full offline synchronization is requested once and the
                        // flag is cleared to avoid repeating it.
                        if (ConfigManager.FileCache.LocalFilePathCreated)
                        {
                            RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.All);
                            ConfigManager.FileCache.LocalFilePathCreated = false;
                        }
                        ExtensionManager.Instance.RegisterExtension(this);
                    }
                }

                // Completes the task ConnectAsync is awaiting. TrySetResult does nothing if
                // OnError or a cancellation already completed it.
                m_connectionResult.TrySetResult(new ExtensionConnectionResult.Connected());
            }
        }

        /// <summary>
        /// Called when the extension is disconnected from the partition
        /// </summary>
        public override void RaiseDisconnected(string message)
        {
            // Returns at once when disposed. Any exception while disconnecting is traced only if
            // the extension is still alive, since during Dispose the event handle may already be
            // closed.
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                OnTrace("OnDisconnected. Reason: " + message);

                lock (m_objLock)
                {
                    // Resetting the event makes later waiters for offline-log processing block
                    // until the next ProcessOfflineLogs run sets it again.
                    m_eventOfflineLogProcessed.Reset();
                    m_fIsConnected = false;
                    ExtensionManager.Instance?.UnregisterExtension(this);
                    base.RaiseDisconnected(message);
                }
            }
            catch (Exception e)
            {
                if (!IsDisposed)
                {
                    OnTrace($"An exception occurred while disconnecting: {e}");
                }
            }
        }

        /// <summary>
        /// Called when a general error has occured. Will reported this error on the Sentinel console.
        /// </summary>
        protected void OnError(string sMessage, bool reboot = false)
        {
            // The unit is rebooted only when the configuration allows it and the caller asks for
            // it; the non-short-circuit & gives the same result here because both operands are
            // plain booleans.
            OnTrace("OnError: " + sMessage);

            if (VertXConfiguration.Config.AllowAccessManagerToRebootUnit & reboot)
            {
                ResetUnit();
            }

            // The wrapper is read through the configuration manager, which Dispose sets to null,
            // so both null checks keep the default text in macAddress when either is missing.
            var configManager = this.ConfigManager;
            Api.VertXApiWrapper vertxWrapper = null;
            string macAddress = "00:00:00";
            if (configManager != null)
            {
                vertxWrapper = (Api.VertXApiWrapper)configManager.VertXManager;
            }
            if (vertxWrapper != null)
            {
                macAddress = vertxWrapper.ShortMacAddress;
            }

            ExtensionManager.Instance.Trace(macAddress, sMessage);

            //Don't process the offlinelogs
            m_eventOfflineLogProcessed.Reset();
            // Faults the task ConnectAsync awaits, so its await throws with this message. If the
            // task already finished, the call changes nothing.
            m_connectionResult.TrySetException(new Exception("Error: " + sMessage));
        }

        /// <summary>
        /// Gets the cardholder status.
        /// </summary>
        /// <param name="uniqueId">The unique identifier.</param>
        /// <returns>Cardholder status</returns>
        public override string? GetCardholderStatus(uint uniqueId)
        {
            // Returns null once Dispose has cleared the wrapper.
            return m_oVertXManager?.GetCardholderStatus(uniqueId);
        }

        /// <summary>
        /// Called when an important change of interface board status is reported.  You may want to force a driver reload
        /// of some kind.
        /// Would only be used after VertXEvents.InterfaceChanged
        /// </summary>
        /// <param name="interfaceStatus">The interface status message.</param>
        public override void OnInterfaceStatusUpdated(InterfaceStatusEventLogMessage interfaceStatus)
        {
            // A status value of 1 is passed on as true, and every other value as false.
            m_oVertXManager.OnInterfaceStatusUpdated(interfaceStatus.InterfaceId, interfaceStatus.Status == 1);
        }

        /// <summary>
        /// Called when a task of the unit has been restarted
        /// </summary>
        /// <param name="task">The restarted task</param>
        public override void OnTaskRestarted(GatewayTask task)
        {
            m_oVertXManager.OnTaskRestarted(task);
        }

        /// <summary>
        /// Callback triggered when an event occurs
        /// </summary>
        /// <param name="oWrapper">The VertX manager wrapper</param>
        /// <param name="strAlarm">The alarm as reported by the VertXManager</param>
        private void OnVertXAlarmRaised(Api.VertXApiWrapper oWrapper, string strAlarm)
        {
            // Held under m_objLock so the queue and the timestamp stay in step with
            // ProcessOfflineLogs. The raw string is parsed against the descriptor's readers to
            // decide whether it is an online event.
            lock (m_objLock)
            {
                var eventLog = EventLogMessage.Build(strAlarm, base.CurrentDescriptor.Readers);
                if (IsOnlineEvent(eventLog))
                {
                    // Online events increment the alarm counter, are restamped with server time
                    // and are forwarded at once.
                    AlarmCounter?.Increment();
                    eventLog.UseServerTime();
                    OnAlarmReceived(eventLog);
                }
                else
                {
                    Logger.TraceDebug($"Offline Alarm: {m_alarmParser.Parse(eventLog.OriginalMessage)}");
                    Logger.TraceDebug($"Offline Alarm: rawdata - " + eventLog.OriginalMessage);
                    // Each queued offline alarm refreshes this timestamp; ProcessOfflineLogs keeps
                    // waiting until no alarm has arrived for a whole timeout period.
                    m_dateLastAlarmReceivedForOfflineEventsProcessing = DateTime.UtcNow;
                    m_lstOfflineLogs.Add(strAlarm);
                }
            }
        }

        /// <summary>
        /// Performs initialisation sequence upon first connection to unit
        /// </summary>
        /// <param name="oWrapper">The VertX manager wrapper</param>
        private void OnVertXConnected(VertXApiWrapper oWrapper)
        {
            // Runs when the wrapper reports a connection. It attaches the proxy, reads the
            // database configuration, then creates and subscribes the workflow before Start, so
            // the workflow cannot raise an event before the handlers are attached.
            try
            {
                if (ConfigManager == null)
                {
                    Logger.TraceDebug("OnVertXConnected: BAD: ConfigManager is null. Is this Extension already disposed? {0}", IsDisposed);
                }

                ConfigManager.Proxy = this.Proxy;
                ConfigManager.DatabaseConfig.RetrieveConfig();

                m_oWorkflow = new Workflow.InitializationWorkflow(this.ConfigManager);
                SubscribeInitializationWorkflow();

                OnTrace("Starting initialization workflow");
                OnInitializing(true);
                // Start gets OnInitializing for progress reports and the InterfaceUpdate flag that
                // ConnectAsync computed from m_PostFwUpgradeOperationRequirements.
                m_oWorkflow.Start(OnInitializing, m_PostFwUpgradeOperationRequirements.InterfaceUpdate);
            }
            catch (Exception e)
            {
                string errorMessage;

                // Builds a single error text. An AggregateException gives its inner messages
                // joined by ", ", for example "A, B". A plain exception with an inner exception
                // gives both messages run together with no separator. The text goes to OnError,
                // which fails the pending connection.
                if (e is AggregateException ae)
                {
                    errorMessage = string.Join(", ", ae.InnerExceptions.Select(e0 => e0.Message));

                }
                else if (e.InnerException != null)
                {
                    errorMessage = e.Message + e.InnerException.Message;
                }
                else
                {
                    errorMessage = e.Message;
                }
                OnError(string.Format("{0}", errorMessage));
            }
        }

        /// <summary>
        /// Callback function to indicate that the test for the connection failed
        /// </summary>
        /// <param name="oWrapper">The VertX manager wrapper</param>
        private void OnVertXConnectionError(VertXApiWrapper oWrapper, VertXManualEnrollmentErrors eErrorCode)
        {
            // Records the enrollment error code for the creation report first, then fails the
            // connection through OnError.
            OnCreationFailure(eErrorCode);
            OnError("Failed to connect (error: " + eErrorCode + ")");
        }

        /// <summary>
        /// Called when the connection with the unit is disconnected
        /// </summary>
        /// <param name="oWrapper">The VertX manager wrapper</param>
        private void OnVertXDisconnected(VertXApiWrapper oWrapper)
        {
            CloseConnection();
        }

        /// <summary>
        /// Callback triggered when the initialisation sequence has been completed
        /// </summary>
        /// <param name="fSuccess">Status of the init</param>
        /// <param name="sError">The error output. Only set when fSuccess is false</param>
        private void OnWorkflowCompleted(bool fSuccess, string sError, VertXManualEnrollmentErrors eErrorCode)
        {
            // The workflow is unsubscribed and dropped before anything else, so a later connection
            // starts a fresh one and no late event from this one is handled.
            UnsubscribeInitializationWorkflow();
            m_oWorkflow = null;
            OnInitializing(true);

            if (fSuccess)
            {
                // Set the connection here I am
                VertXConnectionManager.Instance.SetConnectionHereIAm(CurrentDescriptor.MacAddressShort, VertXConfiguration.Config.HereIAm);

                //Update the IsEncrypted flag from config file
                CurrentDescriptor.IsEncrypted = ConfigManager.IsEncrypted;

                // Network settings are copied from the unit only when the configuration allows it
                // for this MAC. The static IP is copied only when the unit does not use DHCP,
                // while the mask and gateway are always copied.
                if (VertxConfig.CanUpdateUnitNetworkInfo(CurrentDescriptor.MacAddressShort))
                {
                    CurrentDescriptor.IsDHCP = ConfigManager.NetConfig.IsDHCP;
                    if (!CurrentDescriptor.IsDHCP) CurrentDescriptor.StaticIPAddress = ConfigManager.NetConfig.StaticIP;
                    CurrentDescriptor.NetMaskIP = ConfigManager.NetConfig.StaticNetMask;
                    CurrentDescriptor.GatewayIP = ConfigManager.NetConfig.StaticGateway;
                }

                // A new EEPROM manager is built for the interfaces found during discovery;
                // ApplySettingsAsync and the EEPROM query and clear methods use it afterwards.
                m_oEEPROM = new EepromManager(this, m_lstInterfaces, CurrentDescriptor.IsEdgeEvo);

                //To fully support the RIM server service and read correcly all readers parameters, we have to RefreshEEPROMValues
                //of each interface board
                OnInitializing(true);
                foreach (InterfaceBoard ib in m_lstInterfaces)
                {
                    // Reports a progress message with the interface id for each board. The first
                    // board whose EEPROM refresh fails aborts the whole connection with
                    // ErrorInterfaceNotCompatible.
                    OnInitializing(false, 2380, new string[] { ib.InterfaceID.ToString() });
                    if (!RefreshEEPROMValues(ib, CurrentDescriptor))
                    {
                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorInterfaceNotCompatible);
                        OnError("At least one interface is not up to date");
                        return;
                    }
                }

                //We could lose our connection here, so let's verify we are still connected
                if (!IsConnected)
                {
                    // The EEPROM refresh can take long enough for the link to drop, so the
                    // connection is checked before and after the next progress step and fails with
                    // ErrorNetworkConnectionLost.
                    OnCreationFailure(VertXManualEnrollmentErrors.ErrorNetworkConnectionLost);
                    OnError("Network connection lost");
                    return;
                }

                OnInitializing(true);

                if (!IsConnected)
                {
                    OnCreationFailure(VertXManualEnrollmentErrors.ErrorNetworkConnectionLost);
                    OnError("Network connection lost");
                    return;
                }

                // As a last check, the command channel must report a valid network connection.
                // Only then does OnConnected run, which resolves ConnectAsync.
                if (CommunicationClient.IsNetworkConnectionValid())
                {
                    OnConnected();

                    // Runs only after OnConnected, so any IOLinker restart request is made against
                    // a registered, connected extension.
                    RequestIOLinkerRestartTaskIfElevatorHasUnlockSchedules(Proxy, ProxyUnit);
                }
                else
                {
                    OnCreationFailure(VertXManualEnrollmentErrors.ErrorNetworkConnectionLost);
                    OnError("Network connection lost during enrollment");
                }
            }
            else
            {
                // The workflow's failure code and message go straight to the creation report and
                // to OnError.
                OnCreationFailure(eErrorCode);
                OnError(sError);
            }
        }

        /// <summary>
        /// Maps the discovered devices onto the interfaces, then builds the input, output and
        /// reader extensions in that order, with progress reports before and after.
        /// </summary>
        private void OnWorkflowGatewayDiscovered(object sender, DiscoverGatewayEventArgs e)
        {
            OnInitializing(true, 9707);
            base.MapDevicesToInterfaces(this.CurrentDescriptor, e);
            SetupInputExtensions();
            SetupOutputExtensions();
            SetupReaderExtensions();
            OnInitializing(true, 9708);
        }

        /// <summary>
        /// Builds the reader list from the controller type. LNL_X4420 gives one reader (interface
        /// 0, address 0). CRK_2420 and LNL_X4420v2 give two (interface 0, addresses 0 and 1). V1000
        /// gives two LNL_4420 readers per access interface, so interfaces {1,2} give (1,0), (1,1),
        /// (2,0), (2,1). Any other type leaves the list null.
        /// </summary>
        private void OnWorkflowReadersDiscovered()
        {
            OnInitializing(true, 9709);
            ReaderDescriptor[] readers = null;
            lock (CurrentDescriptor)
            {
                switch (ConfigManager.ControllerType)
                {
                    case BoardType.LNL_X4420:
                        readers = new ReaderDescriptor[1];
                        readers[0] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, 0, 0, ConfigManager.ControllerType);
                        break;

                    case BoardType.CRK_2420:
                        readers = new ReaderDescriptor[2];
                        readers[0] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, 0, 0, ConfigManager.ControllerType);
                        readers[1] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, 0, 1, ConfigManager.ControllerType);
                        break;

                    case BoardType.LNL_X4420v2:
                        readers = new ReaderDescriptor[2];
                        readers[0] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, 0, 0, ConfigManager.ControllerType);
                        readers[1] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, 0, 1, ConfigManager.ControllerType);
                        break;

                    case BoardType.V1000:
                        List<byte> interfaceId = ConfigManager.InterfaceBoardConfig.GetAllInterfaces(BoardType.Access);
                        readers = new ReaderDescriptor[interfaceId.Count * 2];
                        int i = 0;
                        foreach (byte id in interfaceId)
                        {
                            readers[i++] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, id, 0, BoardType.LNL_4420);
                            readers[i++] = new ReaderDescriptor(CurrentDescriptor.PhysicalAddress, id, 1, BoardType.LNL_4420);
                        }
                        break;
                }
                // Done under the descriptor lock so that assigning the readers and updating the
                // configured reader states happen together.
                this.CurrentDescriptor.Readers = readers;
                base.UpdateConfiguredReaderStates();
                OnInitializing(true, 9710);
            }
        }

        /// <summary>
        /// This method is invoked by the static timer that runs on the minute(s) configured in the Settings.xml file <ConfigSettings><IOLinteBlackoutWindow>/.
        /// The task will run on the first connected unit to determine if any unit should restart its IO Linker service.  If any should and the unit 
        /// is currently within the coverage specified by <ConfigSettings><DaylightSavingsSchedule> we force the restart.
        /// </summary>
        private void OnIOLinkerBlackoutTimer()
        {
            // Acts only in the configured minute of the local clock. A connected unit with a
            // blackout configured, currently outside its coverage and with an IOLinker restart
            // previously skipped, requests archive, credentials, schedules and schedule
            // synchronizations.
            if (DateTime.Now.Minute == VertXConfiguration.Config.IOLinkerRestartBlackoutCheckMinute)
            {
                if (this.IsConnected &&
                    VertXConfiguration.Config.IsIOLinkerRestartBlackoutConfigured)
                {
                    if (!VertXConfiguration.Config.IsIOLinkerRestartBlackoutInCoverage(CurrentDescriptor.MacAddressShort) &&
                        (ConfigManager.HasIOLinkerTaskRestartBeenSkipped))
                    {
                        RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.Archive);
                        RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.Credentials);
                        RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.Schedules);
                        RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.Schedule);
                    }
                }
            }
        }

        private void OnIOLinkerIsCorrupted(object sender, EventArgs e)
        {
            // Empties the schedules in the in-memory store and saves that empty state right away.
            OnTrace("Found issues with the schedules.  Clearing everything and starting over.");

            ConfigManager.InMemoryStore.Schedules = new ScheduleDescriptions[0];
            ConfigManager.InMemoryStore.Save();
        }

        public static VoidDelegate StaticIoLinkerBlackoutTimerOnFire { get; set; }

        private void SubscribeConfigurationManager()
        {
            // The cast is there because Trace is reached through the concrete configuration
            // manager type. The IsCorrupted hook is added only when an IOLinker config exists; the
            // unsubscribe method mirrors both conditions.
            if (m_oConfigManager != null)
            {
                ((AccessControl.Extensions.HID.VertX.Api.Configurations.ConfigurationManager)m_oConfigManager).Trace += OnTrace;

                if (m_oConfigManager.IOLinkerConfig != null)
                {
                    m_oConfigManager.IOLinkerConfig.IsCorrupted += OnIOLinkerIsCorrupted;
                }
            }
        }

        private void UnsubscribeConfigurationManager()
        {
            if (m_oConfigManager != null)
            {
                ((AccessControl.Extensions.HID.VertX.Api.Configurations.ConfigurationManager)m_oConfigManager).Trace -= OnTrace;

                if (m_oConfigManager.IOLinkerConfig != null)
                {
                    m_oConfigManager.IOLinkerConfig.IsCorrupted -= OnIOLinkerIsCorrupted;
                }
            }
        }

        private void SubscribeInitializationWorkflow()
        {
            // Must be matched by UnsubscribeInitializationWorkflow, which OnWorkflowCompleted
            // calls before dropping the workflow.
            m_oWorkflow.GatewayDiscovered += OnWorkflowGatewayDiscovered;
            m_oWorkflow.ReadersDiscovered += OnWorkflowReadersDiscovered;
            m_oWorkflow.Completed += OnWorkflowCompleted;
        }

        private void UnsubscribeInitializationWorkflow()
        {
            m_oWorkflow.GatewayDiscovered -= OnWorkflowGatewayDiscovered;
            m_oWorkflow.ReadersDiscovered -= OnWorkflowReadersDiscovered;
            m_oWorkflow.Completed -= OnWorkflowCompleted;
        }

        private void SubscribeTaskManager()
        {
            if (m_vertxTaskManager != null)
            {
                // Only a task manager that already exists is hooked; the VertXTaskManager getter
                // calls this right after creating one.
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

        private void SubscribeCommunicationClient()
        {
            // A lost command channel leads to TelnetConnectionLost and then CloseConnection.
            // ConnectAsync attaches this right after assigning the client, and Dispose detaches it
            // before swapping in the placeholder.
            CommunicationClient.ConnectionLost += TelnetConnectionLost;
        }

        private void UnsubscribeCommunicationClient()
        {
            CommunicationClient.ConnectionLost -= TelnetConnectionLost;
        }

        private void SubscribeVertXApiWrapper()
        {
            if (m_oVertXManager != null)
            {
                // Connects the wrapper's lifecycle and alarm events to this class. These handlers
                // start initialization, queue or forward alarms, and close the connection.
                m_oVertXManager.Connected += OnVertXConnected;
                m_oVertXManager.Disconnected += OnVertXDisconnected;
                m_oVertXManager.ConnectionError += OnVertXConnectionError;
                m_oVertXManager.AlarmRaised += OnVertXAlarmRaised;
            }
        }

        private void UnsubscribeVertXApiWrapper()
        {
            if (m_oVertXManager != null)
            {
                m_oVertXManager.Connected -= OnVertXConnected;
                m_oVertXManager.Disconnected -= OnVertXDisconnected;
                m_oVertXManager.ConnectionError -= OnVertXConnectionError;
                m_oVertXManager.AlarmRaised -= OnVertXAlarmRaised;
            }
        }

        /// <summary>
        /// Changes the state of a specific output for the period of time for which it was intially configured
        /// </summary>
        /// <param name="nTarget">The output Id be set</param>
        /// <param name="nFunctionCode">The function code</param>
        /// <param name="nState">The state</param>
        public override int SetCommandOutputFunction(int nTarget, int nFunctionCode, int nState, CallType callType = CallType.Synchronous)
        {
            // Forwarded to the wrapper, whose return code is given back to the caller unchanged.
            return m_oVertXManager.SetCommandOutputFunction(nTarget, nFunctionCode, nState);
        }

        /// <summary>
        /// Request a PIN to the unit
        /// </summary>
        /// <param name="interfaceId">Interface that connect the reader</param>
        /// <param name="readerAddress">Address of the reader</param>
        /// <param name="timeout">Timeout of the request</param>
        public override void RequestPIN(int interfaceId, int readerAddress, TimeSpan timeout)
        {
            m_oVertXManager.RequestPin(interfaceId, readerAddress, timeout);
        }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        /// <returns>Return the firmware version of the unit</returns>
        public override Version? GetFirmwareVersion()
        {
            return this.ConfigManager.GetFirmwareVersion();
        }

        /// <summary>
        /// Sets the delay, in ms, for which the state change of a local relay remains in effect, and reactivates
        /// </summary>
        /// <param name="nRelayID">The relay ID that we want to set the timer</param>
        /// <param name="nPeriodInMs">Period of time in ms for the relay to change states once engaged</param>
        public override int SetLocalRelayTimer(int nRelayID, int nPeriodInMs)
        {
            return m_oVertXManager.SetLocalRelayTimer(nRelayID, nPeriodInMs);
        }

        public override void SetAutoUnlockSchedule(
           IDatastoreProxy? oProxy,
           VoidDelegate<IOutputExtension, bool>? pfCallback,
           List<Guid>? lstCoverages,
           List<Guid>? lstExceptionCoverages,
           IDoorAutoUnlockOverride? autoUnlockOverride,
           OutputExtension oOutputExtension)
        {
            // The schedule logic belongs to the configuration manager; this override only passes
            // its arguments through.
            ConfigManager.SetAutoUnlockSchedule(oProxy, pfCallback, lstCoverages, lstExceptionCoverages, autoUnlockOverride, oOutputExtension);
        }

        public override void ClearUnlockSchedule(VoidDelegate<IOutputExtension, bool> pfCallback, OutputExtension oOutputExtension)
        {
            ConfigManager.ClearUnlockSchedule(pfCallback, oOutputExtension);
        }

        public override uint GetMaintenanceModeLogicalId(uint interfaceId, uint outputIndex)
        {
            // The logical id comes from the unique-id provider attached to the configuration
            // manager's extension.
            return ConfigManager.Extension.VertxUniqueIdProvider
                .GetMaintenanceModeLogicalId(interfaceId, outputIndex);
        }

        /// <summary>
        /// Changes the state of an input to be active or inactive
        /// </summary>
        /// <param name="logicalInput">The logical inputs  ID</param>
        /// <param name="isSet">Set the state of the logical input (false = inactivates, true = activates)</param>
        public override int SetLogicalInput(uint logicalInput, bool isSet)
        {
            return m_oVertXManager.SetLogicalInput(logicalInput, isSet);
        }

        public override Task<bool> ApplySettingsAsync(IUnitConnectionInfo connectionInfo, string strXmlData, CancellationToken cancellationToken)
        {
            // Rejects null or empty XML before it is parsed into a new descriptor through XmlData.
            Guard.ArgumentNotNullOrEmptyString(strXmlData, nameof(strXmlData));

            AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor xmlNewUnit = new AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor
            {
                XmlData = strXmlData
            };

            // The direct cast throws InvalidCastException if the caller passes a different
            // connection info type.
            VertXExtensionConnectionInfo oConnectionInfo = (VertXExtensionConnectionInfo)connectionInfo;

            //The trace was causing the Biometric Reader Setup to be super slow
            if (Logger.IsDebugEnabled)
            {
                // The debug diff compares the last applied descriptor with the current one before
                // the new XML is stored, and is built only when debug tracing is on, since
                // building it is slow.
                BODiffer.Element before = m_boDiffer.Build(AppliedDescriptor.XmlDataWithoutUpdate);
                BODiffer.Element after = m_boDiffer.Build(CurrentDescriptor.XmlDataWithoutUpdate);
                IEnumerable<Change>? changes = m_boDiffer.ComputeDiff(before, after);
                // A List result is reused and any other enumerable is copied, so Count and the
                // loop below enumerate only once.
                var changes2 = changes as List<Change> ?? changes.ToList();
                var changesOutput = new StringBuilder();

                if (changes is not null && changes2.Any())
                {
                    foreach (var change in changes2)
                    {
                        changesOutput.AppendLine(change.ToString());
                    }

                    Logger.TraceDebug(new TraceEntry
                    {
                        Message = $"VertX Extension applying the following {changes2.Count} changes...",
                        DetailedMessage = changesOutput.ToString()
                    });
                }
                else
                {
                    Logger.TraceDebug(new TraceEntry
                    {
                        Message = $"VertX Extension applying no changes..."
                    });
                }
            }
            
            //
            // Applying values that doesn't need a restart @ connection
            ///////////////////////////////////////////////////
            bool fNeedPasswordChange = false;
            // These flags collect what the new settings require; the password, EEPROM commit and
            // connection close steps below act on them once every field has been compared.
            bool fResetUnit = false;
            bool fCloseConnection = false;
            bool fCommitEEPROM = false;

            // Comparisons need an applied descriptor. On the first call none of the flags can be
            // set here, and only the XML save and the EEPROM check below run.
            if (AppliedDescriptor != null)
            {
                // These monitoring flags are copied without any follow-up action.
                AppliedDescriptor.MonitorACFailed = xmlNewUnit.MonitorACFailed;
                AppliedDescriptor.MonitorBatFailed = xmlNewUnit.MonitorBatFailed;
                
                // Don't apply this value since we want to attach a storage server
                // To the unit. Even if the value in the database is different, this is
                // the one we want to acknowledge
                xmlNewUnit.Password = oConnectionInfo.Password;
                // A difference in either credential from the connection info marks a password
                // update and a reconnect; the applied password takes the connection info value.
                if (AppliedDescriptor.Password != oConnectionInfo.Password ||
                    AppliedDescriptor.Username != oConnectionInfo.Username)
                {
                    Logger.TraceDebug("Missmatch Password or Username " + AppliedDescriptor.Username + " " + xmlNewUnit.Username);
                    fNeedPasswordChange = true;
                    fCloseConnection = true;
                    AppliedDescriptor.Password = oConnectionInfo.Password;
                }

                // A secure mode change also needs new credentials on the channels and a reconnect.
                if (AppliedDescriptor.SecureMode != xmlNewUnit.SecureMode)
                {
                    Logger.TraceDebug($"Missmatch SecureMode {AppliedDescriptor.SecureMode} {xmlNewUnit.SecureMode}");
                    fCloseConnection = true;
                    AppliedDescriptor.SecureMode = xmlNewUnit.SecureMode;
                    fNeedPasswordChange = true;
                }
                // A reconnect is needed only when DHCP is off in both descriptors and the static
                // IP differs. For example, applied DHCP false and new DHCP false with a new IP
                // closes the connection, while switching DHCP on or off does not close it here.
                if (AppliedDescriptor.IsDHCP == xmlNewUnit.IsDHCP && //If we're still using DHCP
                    xmlNewUnit.IsDHCP == false && //and if DHCP is false
                    AppliedDescriptor.StaticIP != xmlNewUnit.StaticIP) //and if IPs are different
                {
                    fCloseConnection = true;
                }

                // A different translated host address changes where the connection goes, so it
                // also forces a reconnect.
                if (AppliedDescriptor.TranslatedHostAddress != xmlNewUnit.TranslatedHostAddress)
                {
                    fCloseConnection = true;
                }
                // The reader keep-alive settings live in EEPROM, so a change marks an EEPROM
                // commit instead of a reconnect.
                if (AppliedDescriptor.ReaderImAlive != xmlNewUnit.ReaderImAlive)
                {
                    Logger.TraceDebug($"Missmatch ReaderImAlive {AppliedDescriptor.ReaderImAlive} {xmlNewUnit.ReaderImAlive}");
                    AppliedDescriptor.ReaderImAlive = xmlNewUnit.ReaderImAlive;
                    fCommitEEPROM = true;
                }
                if (AppliedDescriptor.ReaderImAliveTimeout != xmlNewUnit.ReaderImAliveTimeout)
                {
                    Logger.TraceDebug($"Missmatch ReaderImAliveTimeout {AppliedDescriptor.ReaderImAliveTimeout} {xmlNewUnit.ReaderImAliveTimeout}");
                    AppliedDescriptor.ReaderImAliveTimeout = xmlNewUnit.ReaderImAliveTimeout;
                    fCommitEEPROM = true;
                }
            }

            if (fNeedPasswordChange)
            {
                IPAddress oHost = null;

                // The host comes from the given connection info when it has the expected type, and
                // otherwise from the stored VertXConnectionInfo.
                if (connectionInfo is VertXExtensionConnectionInfo)
                {
                    oHost = ((VertXExtensionConnectionInfo)connectionInfo).EndPoint.Address;
                }
                else
                {
                    oHost = VertXConnectionInfo.EndPoint.Address;
                }

                // The live command channel is updated in place only when no reconnect is planned;
                // otherwise the reconnect picks up the new credentials.
                if (!fResetUnit && !fCloseConnection)
                {
                    CommunicationClient.UpdateConnectionInfo(new IPEndPoint(oHost, (int)VertXConfiguration.Config.TelnetPort), AppliedDescriptor.Username, AppliedDescriptor.Password);
                }

                // The file transfer credentials are updated in every case, and so is the stored
                // connection info when it exists.
                FileTransferClient.SetCredentials(AppliedDescriptor.Username, AppliedDescriptor.Password);
                if (VertXConnectionInfo != null)
                {
                    VertXConnectionInfo.SecureMode = xmlNewUnit.SecureMode;
                    VertXConnectionInfo.Password = AppliedDescriptor.Password;
                    VertXConnectionInfo.Username = AppliedDescriptor.Username;
                }
            }

            // save the data
            CurrentDescriptor.XmlData = strXmlData;

            // Commits when a keep-alive field changed or when any EEPROM value in the new
            // descriptor differs from the cache. This step needs m_oEEPROM, which
            // OnWorkflowCompleted creates.
            if (fCommitEEPROM || m_oEEPROM.IsAnyEepromValueChanged(xmlNewUnit.ConstructEepromDescriptor()))
            {
                ScheduleCommitEEPROM();
            }

            if (fResetUnit && !IsSimulatedUnit)
            {
                ResetUnit();
            }

            // The new descriptor becomes the applied one, so the next call compares against these
            // values.
            AppliedDescriptor = xmlNewUnit.Clone() as AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;

            // Close the connection if the IP address is changing, so that the extension and unit can connect to new IP
            if (fCloseConnection && !IsSimulatedUnit)
            {
                // The connection is closed last, after all the updated values are stored, so the
                // reconnect uses them. Simulated units are never disconnected here.
                CloseConnection();
            }

            // All work is synchronous, so an already completed task is returned.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Queries each interface once and adds every requested input that sits on that interface.
        /// An interface with no valid status adds nothing. Any exception, for example an id with no
        /// matching input, ends the loop and the entries gathered so far are returned.
        /// </summary>
        public override Dictionary<string, InputState> GetAllInputStates(ISet<string> inputUniqueIds)
        {
            var retValue = new Dictionary<string, InputState>();
            try
            {
                foreach (byte bInterfaceID in m_lstInterfaceID)
                {
                    InputStatusResponse oInputStatus = null;
                    if (VertXWrapper != null)
                    {
                        oInputStatus = VertXWrapper.QueryInputStatus(bInterfaceID);
                    }

                    if (oInputStatus != null && oInputStatus.IsValid)
                    {
                        foreach (var inputUniqueId in inputUniqueIds)
                        {
                            var inputInterfaceDescriptor = (InputDescriptor)InputExtensions.First(x => x.Descriptor.UniqueID == inputUniqueId).Descriptor;

                            if (inputInterfaceDescriptor.InterfaceID == bInterfaceID)
                            {
                                retValue.Add(inputUniqueId, GetSpecificInputState(inputUniqueId, oInputStatus));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.TraceInformation($"Failed to {nameof(GetAllInputStates)} {e}");
            }

            return retValue;
        }

        /// <summary>
        /// Failed to construct the correct credential on the OuputExtenion therefore a sync is required. If the unit has
        /// Disconnected we call RaiseDisconnected
        /// </summary>
        public override void SyncFailed()
        {
            if (IsDisposed == true) return;
            base.SyncFailed();

            // Clear the EEPROM cache
            ConfigManager.ClearCache(CommunicationClient.MacAddress);

            //Get the last VertXManager, so that if it is overwtitten while we are executing this function, we will still do the right thing.
            Api.VertXApiWrapper currentVertXAndFirmware = this.m_oVertXManager;

            // If the command channel or the wrapper is down, or the wrapper is missing, the
            // extension is marked disconnected.
            if ((CommunicationClient.IsConnected == false) ||
                (currentVertXAndFirmware == null) ||
                (currentVertXAndFirmware.IsConnected == false))
            {
                RaiseDisconnected("client and/or manager are disconnected");
            }
        }

        #region Sahred Enrollment Wokflow
        protected override async Task<IOfflineSynchronizationWorkflow> TryGetSynchronizationWorkflow(Guid Id, IDatastoreProxy proxy, IOfflineSynchronizationInfo oInfo, CancellationToken cancellationToken)
        {
            // Refused once disposed, because the workflow needs the configuration manager and the
            // proxy.
            if (this.IsDisposed == true)
                throw new ObjectDisposedException("Extension");

            OnTrace("TryGetSynchronizationWorkflow");

            string serialNumber = CurrentDescriptor?.SerialNumber ?? "Unknown";
            // Waits for offline-log processing before syncing. A timeout is only traced and the
            // sync starts either way.
            if (await WaitOnOfflineLogCompleted(cancellationToken))
            {
                OnTrace($"[{serialNumber}] Offline log processing completed.");
            }
            else
            {
                OnTrace($"[{serialNumber}] Offline log processing timed out.");
            }

            OnTrace($"[{serialNumber}] Starting Offline Sync");

            // A different info type becomes null through the as cast and is passed on as null.
            var info = oInfo as OfflineSynchronizationInfo;
            return new OfflineSyncWorkflowLegacy(
                synchronizer: new VertXWorkflowOfflineSynchronizer(info, (AccessControl.Extensions.HID.VertX.Api.Configurations.ConfigurationManager)ConfigManager, Proxy, DataModel, this)
                {
                    ForceIOLinkerRestart = m_forceIOLinkerRestart
                },
                cancelToken: cancellationToken,
                info: info,
                parent: this);
        }
        #endregion Sentinel Offline Sync

        public override void UpdateUnitStatistics(IOfflineSynchronizationInfo oInfo, DateTime syncStartUtc, ExtensionBase.VertXSuccessfulOfflineSynchronizationResult successResult, IBOAccessControlUnit boUnit)
        {
            // Without a business object there is nothing to update, so the base statistics are
            // skipped too.
            if (boUnit == null)
            {
                return;
            }

            base.UpdateUnitStatistics(oInfo, syncStartUtc, successResult, boUnit);

            // A missing result gives an empty memory list, which leaves the main entry empty and
            // the add-on entry at its initial -1.
            List<KeyValuePair<string, int>> availableMemory = successResult?.AvailableMemory ?? new List<KeyValuePair<string, int>>();

            var oMainMemoryEntry = new UnitStatisticsEntry(DateTime.UtcNow);
            // All entries share the main entry's timestamp, so one statistics update carries a
            // single time.
            var oAddOnMemoryEntry = new UnitStatisticsEntry(-1, oMainMemoryEntry.Timestamp);
            var oExpansionCardEntry = new UnitStatisticsEntry(string.Empty, (int)ConfigManager.ExpansionType, oMainMemoryEntry.Timestamp);
            var oTargetExpansionCardEntry = new UnitStatisticsEntry(string.Empty, ConfigManager.IsMakingUseOfExpansionCard ? 1 : 0, oMainMemoryEntry.Timestamp);

            // Keys starting with "/dev/flash2" or "ubi0" fill the main memory entry and all other
            // keys fill the add-on entry; a later key overwrites an earlier one. For example,
            // [("ubi0:x",500), ("/mnt/y",200)] gives main 500 and add-on 200.
            foreach (KeyValuePair<string, int> memoryStat in availableMemory)
            {
                if (memoryStat.Key.StartsWith("/dev/flash2") || memoryStat.Key.StartsWith("ubi0"))
                {
                    oMainMemoryEntry.StringValue = memoryStat.Key;
                    oMainMemoryEntry.NumericValue = memoryStat.Value;
                }
                else
                {
                    oAddOnMemoryEntry.StringValue = memoryStat.Key;
                    oAddOnMemoryEntry.NumericValue = memoryStat.Value;
                }
            }

            bool usePreIndexAndReloadDbCommands = VertXConfiguration.Config.UsePreIndexAndReloadDbCommands;
            // The credentials limit depends on the expansion type and on whether the pre-index and
            // reload database commands are in use.
            UnitStatisticsEntry oMaxMemory = new UnitStatisticsEntry(DatabaseConfigBase.CredentialsLimit(ConfigManager.ExpansionType, usePreIndexAndReloadDbCommands));

            // The credential count is published only when the sync result exists and its database
            // save did not fail. Otherwise the other five statistics are still updated without it.
            if (successResult != null && !successResult.SaveDatabaseRequestFailed)
            {
                var oCredentialCountEntry = new UnitStatisticsEntry(string.Empty, successResult.CredentialCount, oMainMemoryEntry.Timestamp);

                // The updates are queued as a work item on the entity manager instead of being
                // applied on this thread.
                Proxy.EntityManager.QueueUpdateWorkItem(() =>
                {
                    boUnit.UpdateStats(UnitStatistics.MainMemory, oMainMemoryEntry);
                    boUnit.UpdateStats(UnitStatistics.AddOnMemory, oAddOnMemoryEntry);
                    boUnit.UpdateStats(UnitStatistics.ExpansionCardType, oExpansionCardEntry);
                    boUnit.UpdateStats(UnitStatistics.TargetExpansionCard, oTargetExpansionCardEntry);
                    boUnit.UpdateStats(UnitStatistics.CredentialsLimit, oMaxMemory);
                    boUnit.UpdateStats(UnitStatistics.CredentialCount, oCredentialCountEntry);
                });
            }
            else
            {
                Proxy.EntityManager.QueueUpdateWorkItem(() =>
                {
                    boUnit.UpdateStats(UnitStatistics.MainMemory, oMainMemoryEntry);
                    boUnit.UpdateStats(UnitStatistics.AddOnMemory, oAddOnMemoryEntry);
                    boUnit.UpdateStats(UnitStatistics.ExpansionCardType, oExpansionCardEntry);
                    boUnit.UpdateStats(UnitStatistics.TargetExpansionCard, oTargetExpansionCardEntry);
                    boUnit.UpdateStats(UnitStatistics.CredentialsLimit, oMaxMemory);
                });
            }
        }

        /// <summary>
        /// Only the default discovery port is supported
        /// </summary>
        /// <param name="nNewDiscoveryPort">The requested discovery port</param>
        /// <returns>true if the requested port is the default discovery port</returns>
        public override Task<bool> SetDiscoveryPortAsync(int nNewDiscoveryPort)
        {
            // Accepts only 4070, the same value ConnectAsync writes to DiscoveryPort; every other
            // port gives false.
            return Task.FromResult(nNewDiscoveryPort == 4070);
        }

        /// <summary>
        /// Runs the synchronizer inside the base offline-sync workflow and turns its counters and
        /// errors into the result type.
        /// </summary>
        class OfflineSyncWorkflowLegacy : OfflineSyncWorkflowBase
        {
            private VertXWorkflowOfflineSynchronizer Synchronizer { get; }

            private CancellationToken CancelToken { get; }

            public OfflineSyncWorkflowLegacy(VertXWorkflowOfflineSynchronizer synchronizer, CancellationToken cancelToken, IOfflineSynchronizationInfo info, ExtensionBase parent) : base(info, parent)
            {
                Synchronizer = synchronizer;
                CancelToken = cancelToken;
            }

            protected override VertXSuccessfulOfflineSynchronizationResult DoRun(Action<TimeSpan> keepAlive)
            {
                // The keep-alive callback checks for cancellation before forwarding, so a
                // cancelled token aborts the synchronizer at its next keep-alive with
                // OperationCanceledException.
                Synchronizer.Run(Parent.EnterSynchronization, Parent.LeaveSynchronization, DateTime.UtcNow, (ts) =>
                {
                    CancelToken.ThrowIfCancellationRequested();
                    keepAlive(ts);
                });

                VertXSuccessfulOfflineSynchronizationResult result = new VertXSuccessfulOfflineSynchronizationResult
                {
                    CredentialCount = Synchronizer.CredentialCount,
                    AvailableMemory = Synchronizer.AvailableMemory,
                    SaveDatabaseRequestFailed = Synchronizer.SaveDatabaseRequestFailed
                };
                // The synchronizer's errors are reported as warnings in the result instead of
                // failing the run.
                result.Warnings = Synchronizer.Errors.ToList();
                return result;
            }
        }

        /// <summary>
        /// Requests for the unit to dump its card file
        /// </summary>
        /// <returns>Path to the file used to dump card information</returns>
        public string RequestDumpCardFile()
        {
            // RequestDumpCardFile exists on the concrete Database type, so the database config is
            // cast to it.
            return ((Api.Configurations.Database)this.ConfigManager.DatabaseConfig).RequestDumpCardFile();
        }

        /// <summary>
        /// Close the telnet and FTP connections
        /// </summary>
        internal void Disconnect()
        {
            // Closes both channels without disposing them, so Reconnect can reopen them later.
            CommunicationClient.Disconnect();
            FileTransferClient.Disconnect();
        }

        /// <summary>
        /// Reconnect the telnet and FTP connections after a previous call to <see cref="Disconnect"/>
        /// </summary>
        /// <returns>true if telnet and FTP reconnection was successful</returns>
        internal bool Reconnect()
        {
            try
            {
                // The command channel must come back with Success before the file transfer client
                // reconnects. Any failure, whether this check or an exception from either
                // reconnect, marks the extension disconnected and returns false.
                ConnectResult telnetReconnectResult = CommunicationClient.Reconnect();
                if (telnetReconnectResult != ConnectResult.Success)
                {
                    throw new ApplicationException($"CommunicationClient did not reconnect successfully. Result={telnetReconnectResult}");
                }

                FileTransferClient.Reconnect();
                return true;
            }
            catch (Exception ex)
            {
                Logger.TraceInformation($"Error: TryResetTelnetConnection failed.{Environment.NewLine}Exception: {ex}{Environment.NewLine}");

                RaiseDisconnected("TryResetTelnetConnection failed.");
                return false;
            }
        }

        /// <summary>
        /// Notifies the Extension to transfer firmware update to this extension's unit and start the upgrade
        /// process.
        /// </summary>
        /// <param name="slocalFile">Stream of the file to transfer</param>
        /// <returns>The success of the firmware upgrade process does not encounter synchronous errors.</returns>
        public override FirmwareUpgradeResult StartFirmwareUpgrade(Stream slocalFile, bool upgradeDownstreamDevices)
        {
            // Holding the IOLinker modification lock keeps configuration changes out while files
            // are replaced on the unit. Each phase fails fast with its own error code and raises
            // the failed event.
            lock (base.ConfigManager.IOLinkerModificationLock)
            {
                OnTrace("Starting firmware upgrade process.");
                RaiseFirmwareUpgradeStarted(DateTime.UtcNow);
                try
                {
                    // Without the web admin password the upgrade stops before anything is sent to
                    // the unit.
                    if (string.IsNullOrEmpty(this.CurrentDescriptor.WebAdminPassword))
                    {
                        RaiseFirmwareUpgradeFailed(DateTime.UtcNow, "Unit admin password required.");
                        UpgradeErrorDetails errorResult = UpgradeErrorDetails.WebAdminPasswordRequired;
                        return new FirmwareUpgradeResult { Success = false, ErrorMessage = errorResult };
                    }

                    if (!TryTransferFirmwareFile(slocalFile, out var errorCode))
                    {
                        RaiseFirmwareUpgradeFailed(DateTime.UtcNow, "Transferring firmware file failed");
                        return new FirmwareUpgradeResult { Success = false, ErrorMessage = errorCode };
                    }

                    if (!TryExtractFirmwareRpm(out errorCode))
                    {
                        RaiseFirmwareUpgradeFailed(DateTime.UtcNow, "Extracting firmware failed");
                        return new FirmwareUpgradeResult { Success = false, ErrorMessage = errorCode };
                    }

                    if (!TryInstallFirmware(out errorCode))
                    {
                        RaiseFirmwareUpgradeFailed(DateTime.UtcNow, "Installing firmware failed");
                        return new FirmwareUpgradeResult { Success = false, ErrorMessage = errorCode };
                    }

                    // Records the follow-up operations for the next connection: toggling the
                    // protocols, the downstream devices and a reboot. ConnectAsync later clears
                    // them with TogglePostUpgradeOperations(false, false, false).
                    TogglePostUpgradeOperations(toggleUnsafeProtocols: true, downstreamDevices: upgradeDownstreamDevices, rebootRequired: true);

                    Changeover();

                    OnTrace($"Firmware upgraded successfully.");
                    RaiseFirmwareUpgradeSucceeded(DateTime.UtcNow, "n/a", "n/a");
                    // Success carries errorCode, which is Success after the three phases. Any
                    // exception in between gives Unknown instead.
                    return new FirmwareUpgradeResult { Success = true, ErrorMessage = errorCode };
                }
                catch (Exception exception)
                {
                    OnTrace($"Firmware upgrade process encountered an exception. Details: {exception}");
                    RaiseFirmwareUpgradeFailed(DateTime.UtcNow, exception.Message);
                    return new FirmwareUpgradeResult { Success = false, ErrorMessage = UpgradeErrorDetails.Unknown };
                }
            }
        }

        /// <summary>
        /// Reconnects the command channel if needed, empties the transfer folder, then uploads the
        /// stream as update.rpm. Any exception on the way is reported as FTPConnectionError.
        /// </summary>
        private bool TryTransferFirmwareFile(Stream sLocalFile, out UpgradeErrorDetails errorCode)
        {
            OnTrace("Transferring firmware file...");
            errorCode = UpgradeErrorDetails.Success;

            try
            {
                if (!CommunicationClient.IsConnected)
                {
                    CommunicationClient.Reconnect();
                }
                CommunicationClient.SendCommandWithResponse(@"rm /mnt/transfer/*", out string response);

                FileTransferClient.EnsureConnected();
                FileTransferClient.Upload(@"/mnt/transfer/update.rpm", sLocalFile);
            }
            catch (Exception ex)
            {
                OnTrace($"Firmware file transfer encountered an exception. Details: {ex}");
                errorCode = UpgradeErrorDetails.FTPConnectionError;
                return false;
            }

            OnTrace("Finished transferring firmware file...");
            return true;
        }

        /// <summary>
        /// Sends the changeover command after reconnecting if needed. Its response is not checked,
        /// so this step cannot fail the upgrade except by throwing.
        /// </summary>
        private void Changeover()
        {
            OnTrace("Changeover in progress...");

            string response = string.Empty;
            TelnetCommandChangeover changeOverCmd = new TelnetCommandChangeover();
            if (!CommunicationClient.IsConnected)
            {
                CommunicationClient.Reconnect();
            }
            CommunicationClient.SendCommandWithResponse(changeOverCmd.Command, out response);
            return;
        }

        /// <summary>
        /// The extraction command has a one-minute timeout. Any output at all counts as failure,
        /// since a successful extraction prints nothing.
        /// </summary>
        private bool TryExtractFirmwareRpm(out UpgradeErrorDetails errorCode)
        {
            OnTrace("Extracting RPM file...");
            errorCode = UpgradeErrorDetails.Success;

            string response = string.Empty;
            TelnetCommandExtractFirmware extractFwCmd = new TelnetCommandExtractFirmware();
            if (!CommunicationClient.IsConnected)
            {
                CommunicationClient.Reconnect();
            }
            CommunicationClient.SendCommandWithResponse(extractFwCmd.Command, out response, TimeSpan.FromMinutes(1));

            if (response.Length > 0)
            {
                OnTrace("Extracting firmware file failed. Details: " + response);
                errorCode = UpgradeErrorDetails.FirmwareFileExtractionError;
                return false;
            }

            return true;
        }

        private bool TryInstallFirmware(out UpgradeErrorDetails errorCode)
        {
            OnTrace("Installing firmware...");
            errorCode = UpgradeErrorDetails.Success;

            string response = string.Empty;
            // CRK_2420 boards are installed as "EH400"; every other board uses "V2-" followed by
            // the board type's text form.
            string boardType = GetBoardType() == BoardType.CRK_2420 ? "EH400" : $"V2-{GetBoardType()}";
            TelnetCommandInstallFirmware installFwCmd = new TelnetCommandInstallFirmware(boardType);
            if (!CommunicationClient.IsConnected)
            {
                CommunicationClient.Reconnect();
            }
            CommunicationClient.SendCommandWithResponse(
                installFwCmd.Command,
                out response,
                VertXConfiguration.Config.HIDUnitFirmwareUpgradeCommandTimeout);

            // The install counts as successful only if the output contains the post-install
            // completion marker. The timeout comes from configuration because installing can take
            // long.
            if (!response.Contains("rpm_post_install: complete."))
            {
                OnTrace("Installing firmware failed. Error message: " + response);
                errorCode = UpgradeErrorDetails.FirmwareInstallationError;
                return false;
            }

            return true;
        }

        protected override bool ValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }

        private static bool TryConfigureRemoteSyslog(
            IPAddress target,
            IDeviceExtensionDescriptor descriptor,
            AccessControl.Extensions.HID.VertX.Api.Configurations.ConfigurationManager configManager,
            ICommunicationClient comm,
            int syslogPort)
        {
            // Returns false without touching the unit when the firmware version does not support
            // remote syslog.
            if (!VertXApiWrapper.IsRemoteSyslogSupported(configManager.GetFirmwareVersion()))
            {
                return false;
            }

            // A null target yields an empty file, which turns remote logging off. Otherwise the
            // options point the daemon at target:port through -R, built with Lines.
            string desiredSyslogConfig = target == null ? "" : Lines(
                $"SYSLOGD_OPTIONS=\"-b3 -s100 -D -R{target}:{syslogPort} -L\"",
                "KLOGD_OPTIONS=\"-c2\"",
                "export KLOGD_OPTIONS",
                "export SYSLOGD_OPTIONS");

            string currentSyslogConfig = String.Empty;
            // The current file is read bypassing the cache, so the comparison uses the unit's
            // actual content. When it already matches, nothing is written and no daemon restarts.
            string localFile = configManager.GetFileBypassingCache(@"/etc/sysconfig/", "syslog");
            if (!String.IsNullOrEmpty(localFile) && File.Exists(localFile))
            {
                currentSyslogConfig = File.ReadAllText(localFile);

            }
            if (currentSyslogConfig == desiredSyslogConfig)
            {
                return true;
            }

            // syslog has no configuration file that automatically restarts when it is written
            // The servie must be restarted in order to use the new configuration, either by manually executing
            // the reconfigure/restart steps, or rebooting the HID unit fully.
            // We elect to do the former, as rebooting takes several unit minutes, where as this is immediate
            bool success = configManager.SetFileBypassingCache(@"/etc/sysconfig/", "syslog", desiredSyslogConfig);
            // The daemons are killed and the start script runs whether or not the write succeeded;
            // only the write result is returned.
            comm.SendCommandWithResponse("logger restarting logging infrastructure", out string _);
            comm.SendCommandWithResponse("pkill syslogd", out string _);
            comm.SendCommandWithResponse("pkill klogd", out string _);
            // forcibly trigger the /etc/init.d/syslog start script, as it will take care of merging
            // the config sources
            comm.SendCommandWithResponse("/etc/init.d/syslog start", out string _);

            return success;
        }

        internal IFileTransferClient GetFileTransferClient(
            IPAddress ipAddress,
            int port,
            string userName,
            string password)
        {
            IFileTransferClient newFileTransferClient = null;
            // Uses SCP when it is configured and accepts the credentials. Otherwise, or on
            // failure, falls back to FTP. Null is returned only when both refuse the credentials.
            if (VertXConfiguration.Config.UseScp)
            {
                ScpClientWrapper scpClient = new ScpClientWrapper();
                scpClient.SetHost(ipAddress.ToString());
                if (scpClient.SetCredentials(userName, password))
                {
                    newFileTransferClient = scpClient;
                }
            }
            if (newFileTransferClient == null)
            {
                FtpClient ftpClient = new FtpClient(DSProxy);
                ftpClient.SetHost(ipAddress.ToString());
                if (ftpClient.SetCredentials(userName, password))
                {
                    newFileTransferClient = ftpClient;
                }
            }
            if (newFileTransferClient == null)
            {
                Logger.TraceDebug($"GetFileTransferClient [{CurrentDescriptor.MacAddressShort}]: failed to acquire a file transfer client");
            }
            else
            {
                Logger.TraceDebug($"GetFileTransferClient [{CurrentDescriptor.MacAddressShort}]: acquired file transfer client {newFileTransferClient.GetType().Name}");
            }
            return newFileTransferClient;
        }

        /// <summary>
        /// Retrieves the <see cref="ICommunicationClient"/> to use for this connection. The function will first attempt
        /// SSH for EVO units and telnet for the others, and fall back to the other client if this fails.
        /// </summary>
        /// <param name="endPoint"></param>
        /// <param name="userName"></param>
        /// <param name="userPassword"></param>
        /// <param name="connectResult"></param>
        /// <returns></returns>
        private ICommunicationClient GetCommunicationClient(IPEndPoint endPoint, string userName, string userPassword, out ConnectResult connectResult)
        {
            // Tries SSH first on EVO units and Telnet first on others. Only a Failed result moves
            // on to the other client; any other result, such as InvalidCredential, is kept as it
            // is.
            connectResult = ConnectResult.Failed;
            ICommunicationClient newCommunicationClient = null;

            bool preferSsh = ((Descriptor)DeviceExtensionDescriptor).IsEvo;
            Func<ConnectResult> trySsh = () =>
            {
                // With SSH turned off in configuration this gives Failed immediately, so the
                // Telnet client is always the one built in that case.
                if (VertXConfiguration.Config.UseSsh)
                {
                    newCommunicationClient = new SshClientWrapper();
                    return newCommunicationClient.UpdateConnectionInfo(endPoint, userName, userPassword);
                }
                else return ConnectResult.Failed;
            };

            Func<ConnectResult> tryTelnet = () =>
            {
                newCommunicationClient = new TelnetClient();
                // Telnet keeps the endpoint's address but always uses the configured Telnet port.
                return newCommunicationClient.UpdateConnectionInfo(
                    new IPEndPoint(endPoint.Address, (int)VertXConfiguration.Config.TelnetPort), userName, userPassword);
            };

            if (preferSsh)
            {
                connectResult = trySsh();
                if (connectResult == ConnectResult.Failed)
                {
                    connectResult = tryTelnet();
                }
            }
            else
            {
                connectResult = tryTelnet();
                if (connectResult == ConnectResult.Failed)
                {
                    connectResult = trySsh();
                }
            }
            // Telnet is built whenever SSH is not used, so at least one client always exists here.
            // It is returned even when connecting failed, with its traces forwarded to
            // ExtensionManager.
            Logger.TraceDebug($"GetCommunicationClient [{CurrentDescriptor.MacAddressShort}]: acquired communication client {newCommunicationClient.GetType().Name} indicates conn. result {connectResult}");
            newCommunicationClient.Trace += (s, s1) => ExtensionManager.Instance.Trace(s, s1);
            return newCommunicationClient;
        }

        /// <summary>
        /// Turns the unit's telnet, FTP and SSH on or off through its web setup (with the web administrator's password);
        /// once done, the descriptor no longer asks for it.
        /// </summary>
        private void SetUnsafeProtocols(bool enable)
        {
            // The web setup is read with the stored admin password. If it cannot be read, the
            // protocols stay as they are and the toggle-required flag stays set, so the next
            // connection tries again.
            string ip = CurrentDescriptor.StaticIPAddress.ToString();
            var config = VertxSetupAccessor.tryGetElbetoConfig(ValidationCallback, ip, CurrentDescriptor.WebAdminPassword);
            if (config == null)
            {
                OnTrace("The unit's web setup could not be read: the unsafe protocols stay as they are");
                return;
            }

            VertxSetupAccessor.toggleUnsafeProtocols(config.Value, ip, CurrentDescriptor.WebAdminPassword, enable, ValidationCallback);
            CurrentDescriptor.UnsafeProtocolToggleRequired = false;
        }

        /// <summary>
        /// Builds the health report of the unit
        /// </summary>
        /// <returns>The health report, with a warning when secure mode is not used</returns>
        public override UnitHealthReport GetUnitHealthReport()
        {
            var report = new UnitHealthReport();
            var verificationResults = new List<UnitHealthReport.VerificationResultItem>();
            report.VerificationResults = verificationResults;

            if (!CurrentDescriptor.SecureMode && !VertXConfiguration.Config.DisableSecureModeWarning)
            {
                var secureModeWarning = new UnitHealthReport.VerificationResultItem(
                    DateTime.UtcNow,
                    UnitHealthReport.VerificationResultItem.VerificationResult.Warning,
                    TLanguage.GetString(15194),
                    TLanguage.GetString(15194),
                    (object[])null);
                verificationResults.Add(secureModeWarning);
            }

            return report;
        }

        /// <summary>
        /// Connect to a VertX unit
        /// </summary>
        /// <param name="parameters">Connection information of the unit to connect to</param>
        public override async Task<ExtensionConnectionResult> ConnectAsync(Guid roleAccessManager,
                                           IPAddress oLocalBindAddress,
                                           ICreationProgressReport creationProgress,
                                           CancellationToken cancellationToken,
                                           ExtensionConnectionParameters parameters,
                                           bool userInitiated,
                                           bool autoDiscoveryInitiated,
                                           bool allowTakeover)
        {
            // The base connection logic runs first; the VertX-specific checks and setup follow it.
            await base.ConnectAsync(roleAccessManager, oLocalBindAddress, creationProgress, cancellationToken, parameters, userInitiated, autoDiscoveryInitiated, allowTakeover);

            DeviceExtensionConnectionInfo oConnectionInfo = parameters.Info as DeviceExtensionConnectionInfo;
            Guard.NotNull(oConnectionInfo, nameof(oConnectionInfo));

            OnTrace($"VertX Extension creation begins with role {roleAccessManager}, on local IP {oLocalBindAddress?.ToString() ?? "<undefined>"} and connection info {oConnectionInfo}");

            // Progress step counting starts again from zero for this connection attempt.
            m_nInitializingStepCount = 0;

            IDatastoreProxy oProxy = Proxy;
            // A missing proxy, bind address or connection info is reported as bad network info
            // before anything is contacted.
            if (oProxy == null || oLocalBindAddress == null || oConnectionInfo == null)
            {
                OnCreationFailure(VertXManualEnrollmentErrors.ErrorBadNetworkInfo);
                throw new ArgumentNullException();
            }

            if (oConnectionInfo is not VertXExtensionConnectionInfo)
            {
                OnCreationFailure(VertXManualEnrollmentErrors.ErrorBadNetworkInfo);
                throw new ArgumentException();
            }

            // Connection needs write access to local files, since the configuration files are
            // cached locally.
            if (ConfigManager.TestWriteAccess() == false)
            {
                OnTrace("Cannot connect, no file write access");
                OnCreationFailure(VertXManualEnrollmentErrors.ErrorNoFileWriteAccess);
                throw new Exception("Cannot connect, no file write access");
            }

            m_objDSProxy = Proxy;
            m_ipLocalAddress = oLocalBindAddress;
            m_oConnectionInfo = (VertXExtensionConnectionInfo)oConnectionInfo;

            IPEndPoint oEndPoint = oConnectionInfo.EndPoint;
            CurrentDescriptor.ControlPort = 4050;
            // Changes the port on the endpoint object the caller passed in, since the connection
            // info holds that same object.
            oEndPoint.Port = CommandPort;
            m_oConnectionInfo.EndPoint = oEndPoint;

            try
            {
                if (oEndPoint != null)
                {
                    bool UpdateConnectionInfoSucceed = true;

                    VertXExtensionConnectionInfo oVertXConnectionInfo = VertXConnectionInfo;
                    // This extension refuses secure mode outright and reports a dedicated error
                    // code.
                    if (oVertXConnectionInfo.SecureMode)
                    {
                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorExtensionNotSupporttedSecureMode);
                        throw new Exception("Legacy extension does not support secure mode.");
                    }
                    // Copies the connection settings into the descriptor. ControlPort ends up as
                    // CommandPort, overriding the 4050 set earlier, and the MAC is handed to the
                    // configuration manager before any file access.
                    CurrentDescriptor.SecureMode = oVertXConnectionInfo.SecureMode;
                    CurrentDescriptor.Username = oVertXConnectionInfo.Username;
                    CurrentDescriptor.Password = oVertXConnectionInfo.Password;
                    CurrentDescriptor.SharedSeed = oVertXConnectionInfo.SharedSeed;
                    CurrentDescriptor.DiscoveryPort = 4070;
                    CurrentDescriptor.ControlPort = CommandPort;
                    CurrentDescriptor.TranslatedHostAddress = oVertXConnectionInfo.TranslatedHostIP;
                    CurrentDescriptor.StaticIPAddress = oEndPoint.Address;
                    CurrentDescriptor.CertificateID = "";
                    ConfigManager.MacAddress = CurrentDescriptor.PhysicalAddress;
                    m_PostFwUpgradeOperationRequirements = PostFirmwareUpgradeOperationsRequired();
                    // The unsafe protocols are turned on through the web setup when the descriptor
                    // or the upgrade requirements ask for it. Without an admin password this is
                    // skipped.
                    if (CurrentDescriptor.UnsafeProtocolToggleRequired || m_PostFwUpgradeOperationRequirements.ToggleUnsafeProtocols)
                    {
                        if (!String.IsNullOrEmpty(this.CurrentDescriptor.WebAdminPassword))
                        {
                            this.SetUnsafeProtocols(enable: true);
                        }
                    }

                    OnContacting();

                    string strAddress = oEndPoint.Address != null ? oEndPoint.Address.ToString() : string.Empty;

                    OnTrace($"Opening connection with IP {strAddress}");

                    // Trying to connect to unit
                    ConnectResult result;
                    // The command channel always connects on the configured Telnet port;
                    // GetCommunicationClient chooses between SSH and Telnet.
                    var client = GetCommunicationClient(new IPEndPoint(oEndPoint.Address, (int)VertXConfiguration.Config.TelnetPort), oVertXConnectionInfo.Username, oVertXConnectionInfo.Password, out result);
                    // Failure is split into wrong credentials versus a gateway error for the
                    // creation report, and into unreachable versus other errors for the message.
                    // Either way the connection fails through OnError and the exception.
                    if (result != ConnectResult.Success || client == null)
                    {
                        // Check if the unit password is wrong
                        if (result == ConnectResult.InvalidCredential)
                        {
                            OnCreationFailure(VertXManualEnrollmentErrors.ErrorBadUserPassword);
                        }
                        else
                        {
                            OnCreationFailure(VertXManualEnrollmentErrors.ErrorGateway);
                        }

                        if (result == ConnectResult.CannotConnect)
                        {
                            string messageFormat = $"Ping attempts failed. Cannot communicate with the unit. ({CurrentDescriptor.MacAddressShort})[{strAddress}]";
                            OnError(messageFormat);
                            throw new Exception(messageFormat);
                        }
                        else
                        {
                            string messageFormat = $"Telnet connection could not be established ({CurrentDescriptor.MacAddressShort}) [{strAddress}]. Error code: {result}";
                            OnError(messageFormat);
                            throw new Exception(messageFormat);
                        }
                    }
                    else
                    {
                        // Assigning the client before subscribing keeps ConnectionLost attached to
                        // the same instance that Dispose later detaches.
                        this.CommunicationClient = client;
                        SubscribeCommunicationClient();
                    }

                    OnTrace("Telnet connection successful");

                    // Wait until boot up is completed successfully, otherwise we get false positive.
                    OnTrace("Waiting for bootup completion");
                    // A unit still booting can answer too early. If bootup never completes, the
                    // unit may be rebooted when the configuration allows it, and the connection
                    // fails.
                    if (this.CommunicationClient.WaitForBootupCompletion() == false)
                    {
                        //Try to reboot the unit
                        bool allowReboot = VertXConfiguration.Config.AllowAccessManagerToRebootUnit;
                        if (allowReboot)
                        {
                            ResetUnit();
                        }

                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorGateway);
                        string error = $"Monitor task not running{(allowReboot ? ", rebooting unit" : string.Empty)}.";
                        OnError(error);
                        throw new Exception(error);
                    }

                    // Enabling Ftp connection
                    OnTrace("Configuring ftp client");
                    var newFileTransferClient = GetFileTransferClient(
                        oEndPoint.Address,
                        (int)VertXConfiguration.Config.FTPPort,
                        oVertXConnectionInfo.Username,
                        oVertXConnectionInfo.Password);
                    if (newFileTransferClient == null)
                    {
                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorGateway);
                        OnError("Could not get file transfer client");
                        throw new Exception("Could not get file transfer client");
                    }

                    // Stored only once it is known to be non-null, keeping the never-null rule.
                    this.m_fileTransferClientNeverNull = newFileTransferClient;

                    // Retrieve Firmware Version
                    OnInitializing(true, 2378);

                    // If simulated unit, do not overwrite mac address
                    if (CurrentDescriptor.IsMacAddressValid && (CurrentDescriptor.PhysicalAddress != CommunicationClient.MacAddress) && !IsSimulatedUnit)
                    {
                        // Reached when the descriptor already holds a valid MAC that differs from
                        // the one the command channel reports, meaning the address now answers
                        // with another unit. Simulated units skip this check.
                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorGatewayAlreadyExist);
                        OnError("MAC address mismatch");
                        throw new Exception("MAC address mismatch");
                    }

                    if (IsSimulatedUnit)
                    {
                        // In case of a simulated unit, must compute a fake MAC address
                        byte[] addressBytes = CurrentDescriptor.StaticIPAddress.GetAddressBytes();
                        // Simulated units get a MAC built from a fixed prefix and the last two IP
                        // octets in hex; for example octets 3 and 20 give ":03:14".
                        CurrentDescriptor.PhysicalAddress = $"08:00:06:00:{addressBytes[2]:X2}:{addressBytes[3]:X2}";
                    }
                    else
                    {
                        CurrentDescriptor.PhysicalAddress = CommunicationClient.MacAddress;
                    }
                    // The configuration manager is updated again because the MAC may have just
                    // changed.
                    ConfigManager.MacAddress = CurrentDescriptor.PhysicalAddress;

                    // Fetch the logs and .config folders if configured to do so.
                    if (VertXConfiguration.Config.FetchVarLogMessagesOnConnect)
                    {
                        OnTrace("Fetching logs");

                        StringBuilder errors;
                        var fetchedLog =
                            ExtensionManager.Instance.GetVertXConfigAndLogFiles(CurrentDescriptor.PhysicalAddress, oEndPoint.Address, oVertXConnectionInfo.Username, oVertXConnectionInfo.Password, m_fileTransferClientNeverNull, out errors);
                        OnTrace($"Fetched logs location: '{fetchedLog}'.{(errors.Length > 0 ? $" Reporting the following errors: {errors}" : String.Empty)}");
                    }

                    // Read the configuration.ini file
                    if (!ConfigManager.InternalIdConfig.RetrieveConfig() || !ConfigManager.InternalIdConfig.IsValid)
                    {
                        // Without a valid internal id configuration the firmware version is
                        // unknown, and connecting stops.
                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorFirmwareVersionUnavailable);
                        OnError("Could not retrieve the firmware version of the controller");
                        throw new Exception("Could not retrieve the firmware version of the controller");
                    }

                    string oldFirmwareVersion = CurrentDescriptor.FirmwareVersion;
                    CurrentDescriptor.FirmwareVersion = this.ConfigManager.FirmwareVersion;
                    this.VertXTaskManager.FirmwareVersion = ConfigManager.GetFirmwareVersion();

                    // Counts as changed only when a version was stored before and it differs; a
                    // first connection with an empty stored version never counts as a change.
                    bool firmwareChanged = !string.IsNullOrEmpty(oldFirmwareVersion) && oldFirmwareVersion != CurrentDescriptor.FirmwareVersion;

                    if (firmwareChanged)
                    {
                        OnTrace($"Detected a firmware change from {oldFirmwareVersion} to {CurrentDescriptor.FirmwareVersion} since last connection");
                    }
                    else if (!string.IsNullOrEmpty(oldFirmwareVersion))
                    {
                        OnTrace($"Firmware {oldFirmwareVersion} is the same as seen on last connection");
                    }

                    // Encrypted units use SSL and the others plain TCP.
                    CurrentDescriptor.SecurityProtocol = CurrentDescriptor.IsEncrypted ? SecurityProtocol.SSL : SecurityProtocol.TCP;

                    // Setup the RIM
                    Guid? newAccessManagerGuid = DeviceExtensionBase.AccessManagerRole;
                    // The access manager role and its current server identify who owns the unit
                    // now.
                    IBORole am = oProxy.EntityManager.GetEntity<IBORole>(newAccessManagerGuid ?? Guid.Empty);
                    Guid newServerGuid = am.CurrentServer;

                    // Update last saved access manager guid as needed and clear cache if anything changed
                    if (ConfigManager.OwnerAccessManager.RetrieveConfig())
                    {
                        Guid savedAccessManagerGuid = ConfigManager.OwnerAccessManager.AccessManagerGuid;
                        // if the initialization is clearing cache, we want to dump some local variables as well
                        // due to HardwareDebouncer using a MacAddress filter as a heuristic as to whether it's the same HW as before
                        if (savedAccessManagerGuid != newAccessManagerGuid || ConfigManager.OwnerAccessManager.ServerGuid != newServerGuid)
                        {
                            // A new owner or server means cached files may belong to someone else,
                            // so the owner file is rewritten and the cache is cleared.
                            OnTrace("Clearing file cache");
                            ConfigManager.OwnerAccessManager.AccessManagerGuid = newAccessManagerGuid ?? Guid.Empty;
                            ConfigManager.OwnerAccessManager.ServerGuid = newServerGuid;
                            ConfigManager.OwnerAccessManager.AccessManagerName = am.Name;
                            var tasksToRestart = new PersistentHashSet<GatewayTask>(ConfigManager.PersistedTasksToRestartFilename);
                            ConfigManager.OwnerAccessManager.SaveConfig(tasksToRestart);
                            ConfigManager.ClearCache(CommunicationClient.MacAddress);
                        }
                    }
                    else
                    {
                        // An unreadable owner file is treated the same as a change in owner: it is
                        // rewritten and the cache is cleared.
                        ConfigManager.OwnerAccessManager.AccessManagerGuid = newAccessManagerGuid ?? Guid.Empty;
                        ConfigManager.OwnerAccessManager.ServerGuid = newServerGuid;
                        ConfigManager.OwnerAccessManager.AccessManagerName = am.Name;
                        var tasksToRestart = new PersistentHashSet<GatewayTask>(ConfigManager.PersistedTasksToRestartFilename);
                        ConfigManager.OwnerAccessManager.SaveConfig(tasksToRestart);
                        ConfigManager.ClearCache(CommunicationClient.MacAddress);
                    }

                    // Read the cfg file
                    if (!ConfigManager.CfgFileConfig.RetrieveConfig())
                    {
                        // The cfg, CommHosts and CommCfg files are required and any failure ends
                        // the connection. A missing keypad file is replaced by a default one
                        // instead.
                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorNoFileWriteAccess);
                        OnError("Could not retrieve CfgFile file through Ftp session");
                        throw new Exception("Could not retrieve CfgFile file through Ftp session");
                    }

                    //Reading the keypad.ini file
                    if (!ConfigManager.KeyPadFileConfig.RetrieveConfig())
                    {
                        OnTrace($"File {ConfigManager.KeyPadFileConfig.Filename} not found in unit. Saving default file");
                        var tasksToRestart = new PersistentHashSet<GatewayTask>(ConfigManager.PersistedTasksToRestartFilename);
                        ConfigManager.KeyPadFileConfig.SaveConfig(tasksToRestart);
                        //No need to restart the task since the nickname doesn't have any impact in the unit.
                    }

                    // retrieve the list of interfaces
                    if (!ConfigManager.CommHostsConfig.RetrieveConfig())
                    {
                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorCommHostsUnavailable);
                        OnError("Could not retrieve CommHosts file through Ftp session");
                        throw new Exception("Could not retrieve CommHosts file through Ftp session");
                    }

                    // Read the comcfg
                    if (!ConfigManager.CommCfgConfig.RetrieveConfig())
                    {
                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorUsingExistingCredentialFile);
                        OnError("Could not retrieve CommCfg file through Ftp session");
                        throw new Exception("Could not retrieve CommCfg file through Ftp session");
                    }

                    // The network configuration result is not checked, so a failure here does not
                    // stop the connection.
                    ConfigManager.NetConfig.RetrieveConfig();

                    #region Simulated unit
                    // Only with the simulator enabled and an address starting with the simulated
                    // prefix: the network config is forced to that static IP, the translated host
                    // is set to it, and the host list is reduced to that one entry.
                    if (VertXConfiguration.Config.EnableSimulator &&
                        ((DeviceExtensionConnectionInfo)VertXConnectionInfo).EndPoint.Address != null &&
                        ((DeviceExtensionConnectionInfo)VertXConnectionInfo).EndPoint.Address.ToString().StartsWith(VertXConfiguration.Config.SimulatedHidIpPrefix))
                    {
                        ConfigManager.NetConfig.StaticIP = ((DeviceExtensionConnectionInfo)VertXConnectionInfo).EndPoint.Address;
                        ConfigManager.NetConfig.IsDHCP = false;
                        oVertXConnectionInfo.TranslatedHostIP = ((DeviceExtensionConnectionInfo)VertXConnectionInfo).EndPoint.Address.ToString();

                        ConfigManager.CommHostsConfig.Hosts.Clear();
                        ConfigManager.CommHostsConfig.Hosts.Add(new CommHosts.Host(1, 5, 6, "*", "*", oVertXConnectionInfo.TranslatedHostIP, 1, "*", oVertXConnectionInfo.SharedSeed));
                    }
                    #endregion

                    // A DHCP unit with no name resolution that cannot be discovered gets a warning
                    // on the creation report, but connecting goes on.
                    if (ConfigManager.NetConfig.IsDHCP && //If DHCP is enabled AND
                        string.IsNullOrEmpty(CurrentDescriptor.DHCPNameResolution) == true && //The HostName is null or empty AND
                        IsUnitDiscoverable() == false)//And IsUnitDiscoverable() return false then report the warnings to CcreationProgressReport
                    {
                        m_creationProgressReport.RaiseCreationProgress(ManualUnitEnrollmentState.InvalidNetworkSetup, 0, (int)VertXManualEnrollmentErrors.ErrorUnitNotVisible, 14241);
                    }


                    //Check if the encryption is right, if not update and restart IO
                    ConfigManager.CommCfgConfig.IsEncryptionEnabled = CurrentDescriptor.IsEncrypted;
                    // The encryption setting is written into CommCfg and normalized. Only when
                    // that makes it dirty is the file saved and its tasks queued for restart.
                    ConfigManager.CommCfgConfig.Normalize();
                    if (ConfigManager.CommCfgConfig.IsDirty)
                    {
                        var comCfgTaskRestartWaiters = new PersistentHashSet<GatewayTask>(ConfigManager.PersistedTasksToRestartFilename);
                        if (!ConfigManager.CommCfgConfig.SaveConfig(comCfgTaskRestartWaiters))
                        {
                            OnCreationFailure(VertXManualEnrollmentErrors.ErrorCommCfgSaveFailed);
                            OnError("Could not save CommCfg file through Ftp session");
                            throw new Exception("Could not save CommCfg file through Ftp session");
                        }
                        UpdateConnectionInfoSucceed = false;
                        VertXTaskManager.RegisterTaskRestartRequest(comCfgTaskRestartWaiters);
                    }

                    CommHosts.Host sentinelHost;
                    if (string.IsNullOrEmpty(oVertXConnectionInfo.TranslatedHostIP) ||
                                                    oVertXConnectionInfo.TranslatedHostIP.Equals("0.0.0.0"))
                    {
                        string hostIPAddress = GetVertXHostAddress(oLocalBindAddress);
                        sentinelHost = new CommHosts.Host(1, 5, 6, "*", "*", hostIPAddress, 1, "*", oVertXConnectionInfo.SharedSeed);
                    }
                    else
                    {
                        sentinelHost = new CommHosts.Host(1, 5, 6, "*", "*", oVertXConnectionInfo.TranslatedHostIP, 1, "*", oVertXConnectionInfo.SharedSeed);
                    }

                    OnInitializing(true, 2379, sentinelHost.HostName);

                    if (sentinelHost.HostName == "0.0.0.0")
                    {
                        OnCreationFailure(VertXManualEnrollmentErrors.ErrorNetworkNotBinded);
                        OnError("Network card does not appear to be binded");
                        RaiseWarningEvent(TTrademark.GetString(40));
                        throw new Exception("Network card does not appear to be binded");
                    }

                    // The host list is replaced only when it holds neither the expected host nor
                    // the loopback host as its single entry; a list made of just one of them is
                    // kept.
                    var loopBackHost = new CommHosts.Host(1, 5, 6, "*", "*", "127.0.0.1", 1, "*", oVertXConnectionInfo.SharedSeed);
                    if (!ConfigManager.CommHostsConfig.ContainsSingleHost(sentinelHost) &&
                        !ConfigManager.CommHostsConfig.ContainsSingleHost(loopBackHost))
                    {
                        OnTrace("***** NEED TO RESET HOST IP ADDRESS. Current config: " + ConfigManager.CommHostsConfig.GetHostNames());

                        // Host has to be changed
                        ConfigManager.CommHostsConfig.Hosts.Clear();
                        ConfigManager.CommHostsConfig.Hosts.Add(sentinelHost);
                        var commHostsTaskRestartWaiters = new PersistentHashSet<GatewayTask>(ConfigManager.PersistedTasksToRestartFilename);
                        if (!ConfigManager.CommHostsConfig.SaveConfig(commHostsTaskRestartWaiters))
                        {
                            OnCreationFailure(VertXManualEnrollmentErrors.ErrorReaderConfigurationVerificationFailed);
                            throw new Exception("Could not save CommHosts file through Ftp session");
                        }

                        VertXTaskManager.RegisterTaskRestartRequest(commHostsTaskRestartWaiters);

                        UpdateConnectionInfoSucceed = false;
                    }

                    // Any CommCfg or CommHosts rewrite also adds MyKong to the tasks to restart.
                    if (!UpdateConnectionInfoSucceed)
                    {
                        //Restart all required tasks
                        var tasksToRestart = new PersistentHashSet<GatewayTask>(ConfigManager.PersistedTasksToRestartFilename)
                        {
                            GatewayTask.MyKong
                        };
                        VertXTaskManager.RegisterTaskRestartRequest(tasksToRestart);
                    }

                    //Finally perform the tasks restart
                    VertXTaskManager.CommitTaskRestarts();

                    // Restarts are committed before the zone map is loaded and the wrapper is
                    // started, so the unit runs the updated files.
                    LoadZoneIOLinkingMap();

                    //Assign the manager to the taskmanager so they can sent the task start and stop to the device
                    VertXTaskManager.VertxManager = m_oVertXManager;

                    // The task manager gets the wrapper first. OnVertXConnected runs when the
                    // wrapper then raises Connected.
                    if (m_oVertXManager != null)
                    {
                        m_oVertXManager.Init(CurrentDescriptor.PhysicalAddress, oEndPoint, OnInitializing, CurrentDescriptor.SharedSeed);
                    }

                    // Whether the EEPROM cache needs clearing depends on the firmware change found
                    // above.
                    ClearEepromManagerCacheIfNeeded(firmwareChanged);
                    try
                    {
                        int syslogPort = 514;

                        // The remote syslog target is derived from the command channel's local
                        // address; a syslog error is only logged and does not fail the connection.
                        IPAddress ip = CommunicationClient.LocalEndPoint.Address;
                        ip = VertXConfiguration.Config.SysLogIsActiveFor(ip, ConfigManager.ShortMac);
                        TryConfigureRemoteSyslog(ip, DeviceExtensionDescriptor, (AccessControl.Extensions.HID.VertX.Api.Configurations.ConfigurationManager)ConfigManager, CommunicationClient, syslogPort);
                    }
                    catch (Exception oEx)
                    {
                        Logger.TraceInformation(oEx, "Error: Could not setup syslog");
                    }

                    // After an upgrade that needs it, every EEPROM value is pushed to the unit
                    // before the requirements are cleared on the next line.
                    if (m_PostFwUpgradeOperationRequirements.InterfaceUpdate)
                    {
                        OnTrace("Pushing all EEPROM settings to unit.");
                        PushAllEEPROMValues();
                    }

                    TogglePostUpgradeOperations(false, false, false);

                    // m_oEEPROM exists here only if it survived from an earlier connection, since
                    // OnWorkflowCompleted creates it later.
                    if (m_oEEPROM is not null)
                    {
                        EepromManager.InitializeDefaultValuesIfNeeded(m_oEEPROM, ConfigManager, CurrentDescriptor);
                        m_oEEPROM.InitializeEepromCacheDescriptor(CurrentDescriptor);
                    }

                    // A unit without a GUID yet is marked for an offline synchronization.
                    if (!this.UnitGuid.HasValue)
                    {
                        IsRequestedOfflineSync = true;
                    }

                    // Attached last, so only a connection that passed every step reacts to unit
                    // invalidations.
                    oProxy.EntityManager.EntityInvalidated += EntityManager_DeviceInvalidated;
                }
            }
            catch (Exception exception)
            {
                // Any failure inside the try also reports ErrorGatewayAlreadyExist and faults
                // m_connectionResult through OnError before rethrowing.
                OnCreationFailure(VertXManualEnrollmentErrors.ErrorGatewayAlreadyExist);
                OnError(String.Format("Could not connect to the unit, ({0})", exception.ToString()));

                throw;
            }

            RaiseExtensionDescriptorUpdated();
            // The applied descriptor starts as a copy of the one just filled, so
            // ApplySettingsAsync later compares against the values in use.
            AppliedDescriptor = CurrentDescriptor.Clone() as Descriptor;

            // Cancelling completes the result as cancelled, so the await below ends even if
            // OnConnected or OnError never runs.
            cancellationToken.Register(() => m_connectionResult.TrySetCanceled());
            return await m_connectionResult.Task;
        }

        /// <summary>
        /// Initiates the closing of the connection with the unit
        /// </summary>
        public void CloseConnection()
        {
            // The wrapper is stopped first, then the extension marks itself disconnected; the
            // lost-connection and wrapper-disconnected handlers both end up here.
            if (m_oVertXManager != null)
            {
                m_oVertXManager.Terminate();
            }

            RaiseDisconnected("CloseConnection invoked");
        }

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
        private void EntityManager_DeviceInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Only unit updates whose flags include the specific table matter. The first
            // associated reader found raises one card-format sync request and ends the handler, so
            // each event causes at most one request.
            foreach (var entity in e.Updates)
            {
                if (entity.EntityType != EntityType.AccessControlUnit)
                {
                    continue;
                }

                ValidFlags flags = (ValidFlags)entity.ValidFlag;
                if (!flags.HasFlag(ValidFlags.SpecificTable))
                {
                    // only the specific table will affect how IOLinker is handed credentials
                    continue;
                }

                foreach (var accessPoint in Proxy.EntityManager.GetEntity<IBODevice>(entity.EntityGuid).AccessPoint)
                {
                    var entityAccessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(accessPoint);
                    if (entityAccessPoint.AccessPointType == AccessPointType.Reader)
                    {
                        Logger.TraceDebug("Associated reader's specific table change detected, requesting offline sync");
                        this.RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.CardFormat);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Host IP to communicate with VertX unit
        /// </summary>
        /// <param name="oLocalBindAddress">Local Bind Address Ip</param>
        /// <returns>Host IP string</returns>
        private string GetVertXHostAddress(IPAddress oLocalBindAddress)
        {
            // Starts from the bind address and switches to the command channel's local address
            // when that is available.
            string hostIPAddress = oLocalBindAddress.ToString();

            // Overrides with command channel address if available, this is not the host address however, it could also be useful to check the command channel name resolution
            IPEndPoint oEndPoint = CommunicationClient.LocalEndPoint;
            if (oEndPoint != null && oEndPoint.Address != null)
            {
                hostIPAddress = oEndPoint.Address.ToString();
            }
            return hostIPAddress;
        }

        /// <summary>
        /// Responsible for loading the adaptation layer translating between VertX events and zone state changes
        /// </summary>
        private void LoadZoneIOLinkingMap()
        {
            // Both maps are rebuilt from scratch on each load. A duplicate message id throws on
            // Add and the catch skips it, so the first mapping for an id wins and stays out of the
            // per-zone list.
            m_htOriginalZoneIOLinkingMappings.Clear();
            m_htZoneIOLinkingMappings.Clear();

            IBOAccessControlUnit oUnit = ProxyUnit;

            if (oUnit != null)
            {
                ReadOnlyCollection<IZoneLinkingMapping> oMappings = oUnit.ZoneLinkingMappings;
                Hashtable htMappingsPerZone = new Hashtable();

                if (oMappings != null)
                {
                    foreach (IZoneLinkingMapping zoneMapping in oMappings)
                    {
                        ZoneLinkingMapping oZLM = (ZoneLinkingMapping)zoneMapping;
                        try
                        {
                            m_htOriginalZoneIOLinkingMappings.Add(oZLM.MessageId, oZLM);
                            m_htZoneIOLinkingMappings.Add(oZLM.MessageId, oZLM);

                            if (!htMappingsPerZone.ContainsKey(oZLM.ZoneGuid))
                            {
                                htMappingsPerZone.Add(oZLM.ZoneGuid, new List<string>());
                            }
                            (htMappingsPerZone[oZLM.ZoneGuid] as List<string>).Add(oZLM.MessageId);
                        }
                        catch
                        {

                        }
                    }

                    // Only zones that collected exactly five message ids get state ids; zones with
                    // fewer or more keep their previous state info.
                    if (htMappingsPerZone.Keys != null)
                    {
                        foreach (Guid zoneId in htMappingsPerZone.Keys)
                        {
                            List<string> lstEvents = htMappingsPerZone[zoneId] as List<string>;

                            // if all the event has been set, we should have 5 state to choose from
                            if (lstEvents.Count == 5)
                            {
                                ZoneStateInfo oZSI;

                                if (ZoneStates.ContainsKey(zoneId))
                                {
                                    oZSI = ZoneStates[zoneId] as ZoneStateInfo;
                                }
                                else
                                {
                                    oZSI = new ZoneStateInfo();
                                    ZoneStates.Add(zoneId, oZSI);
                                }

                                // note zone state is different from zone resulting state.
                                List<int> lstState = new List<int>
                                {
                                    Convert.ToInt32(lstEvents[0]),
                                    Convert.ToInt32(lstEvents[1]),
                                    Convert.ToInt32(lstEvents[2]),
                                    Convert.ToInt32(lstEvents[3]),
                                    Convert.ToInt32(lstEvents[4])
                                };

                                // The ids are sorted as numbers and given out in order as normal,
                                // active, trouble, armed and disarmed. For example, 10005, 10001,
                                // 10003, 10002 and 10004 give normal 10001, active 10002, trouble
                                // 10003, armed 10004 and disarmed 10005.
                                lstState.Sort();

                                // Since we extracted arm/disarm from the zone scenario, we could forget to set the arm state.
                                // Or an other implementation that forget the disarm state could be created.
                                // With that said, the arm event could be different that 10002 and the same are applying for the 
                                // disarm event.

                                oZSI.NormalEventId = lstState[0].ToString();
                                oZSI.ActiveEventId = lstState[1].ToString();
                                oZSI.TroubleEventId = lstState[2].ToString();
                                oZSI.ArmedEventId = lstState[3].ToString();
                                oZSI.DisarmedEventId = lstState[4].ToString();
                            }
                        }
                    }
                }
            }
        }

        #region Event logs
        /// <summary>
        /// Handler for when the task monitor restarts a VertX task
        /// </summary>
        /// <param name="eTask">Task that has been started</param>
        private void m_oVertXManager_OnTaskStarted(GatewayTask eTask)
        {
            // Only an IOLinker start kicks the tamper debouncer; other tasks are ignored.
            if (eTask == GatewayTask.IOLinker)
            {
                //Start the tamper debouncer
                m_oTamperDebounceOnTaskRestart?.Kick();
            }
        }

        /// <summary>
        /// Concept of the offline logs synchronization:
        /// When connecting if the option to upload logs is enabled, the creation of the extension and connection of the unit is started.
        /// At the end of the creation process, a command is sent to the unit to automatically send its logs to the current extension.
        /// Any new logs generated after the connection with the extension are automatically sent as they occur.
        /// The stats of the unit are updated. If the option to upload logs is enable, we consider that we are in the alarm event mode.
        /// When a new log is received either generated after the connection or offline log sent, the statistic for alarm is updated.
        /// In case the alarm logs are not requested and a log is received, the log is queued and the timeout for the offline logs is started.
        /// In case the alarms are not requested, the offline logs will also be retrieved.
        /// HID unit stops automatically sending logs in the case of an IPDU re-start or HID IOLinker task restart.
        /// In such event the Sentinel extension schedules and request the offline logs in the same way as accomplished during connection.
        /// The offline logs are send based on the timeout applied after logs are received when idle.
        /// The unit logs are not queued and can be lost.
        /// </summary>
        /// <returns>Result.</returns>
        public override Task<OfflineLogsDownloadResult> ProcessOfflineLogs(CancellationToken cancel)
        {
            // Runs only while the wrapper is connected and the unit has a GUID; otherwise the
            // result reports failure with no entries.
            m_startedToProcessOfflineLogs = true;
            OnTrace($"ProcessOfflineLogs START");
            bool success = false;
            var logEntries = new List<OfflineLogEntry>();
            var inputLogs = new List<InputStateLog>();
            try
            {
                if (m_oVertXManager != null && m_oVertXManager.IsConnected && UnitGuid.HasValue)
                {
                    Guid unitGuid = UnitGuid.Value;
                    // Asks the unit to send its stored messages. They arrive through
                    // OnVertXAlarmRaised, are queued as offline alarms and refresh the
                    // last-received timestamp.
                    m_oVertXManager.UploadCurrentMessages();
                    lock (m_objLock)
                    {
                        // Without any earlier alarm the timestamp is set to now, so the wait below
                        // still lasts at least one full timeout.
                        if (!m_dateLastAlarmReceivedForOfflineEventsProcessing.HasValue)
                        {
                            m_dateLastAlarmReceivedForOfflineEventsProcessing = DateTime.UtcNow;
                        }
                    }

                    success = true;

                    var timePassedSinceLastOfflineLogReceived = new TimeSpan(0);
                    // Waits until no alarm has arrived for twice the sleep period. For example,
                    // with a 500 ms sleep the timeout is 1000 ms: a check 500 ms after the last
                    // alarm keeps waiting and one at 1000 ms stops.
                    var offlineLogTimeout = (int)VertXConfiguration.Config.UploadCurrentMessagesOfflineLogSleep.TotalMilliseconds * 2;
                    while (timePassedSinceLastOfflineLogReceived.TotalMilliseconds < offlineLogTimeout)
                    {
                        Thread.Sleep(VertXConfiguration.Config.UploadCurrentMessagesOfflineLogSleep);
                        lock (m_objLock)
                        {
                            timePassedSinceLastOfflineLogReceived =
                            m_dateLastAlarmReceivedForOfflineEventsProcessing.HasValue ?
                            DateTime.UtcNow - m_dateLastAlarmReceivedForOfflineEventsProcessing.Value :
                            new TimeSpan(0);
                        }
                    }

                    OnTrace($"Finished waiting for OffLine events.");
                    List<string> logs = new List<string>();
                    // The queue is swapped for a new list under the lock, so alarms arriving from
                    // now on go into the next batch.
                    lock (m_objLock)
                    {
                        logs = m_lstOfflineLogs;
                        m_lstOfflineLogs = new List<string>(); // clear all the event logs messages.
                    }
                    OnTrace($"OffLine events to process {logs.Count}.");

                    if (logs.Count > 0)
                    {
                        #region If there are logs to upload then we will open and postpone the closing of ODBC connection....
                        // Make sure the card, qualification are process for a most accurate event details
                        if (!ConfigManager.DatabaseConfig.DatabaseReady)
                        {
                            ConfigManager.DatabaseConfig.RetrieveConfig();
                        }

                        // Logs are converted only once the database configuration is ready, so
                        // card and qualification details can be resolved; otherwise the swapped
                        // batch is left unprocessed.
                        if (ConfigManager.DatabaseConfig.DatabaseReady)
                        {
                            #region Process the logs with the card format loaded.
                            // Each entry is taken from the front and removed at the end of the
                            // loop body; invalid messages are simply dropped.
                            while (logs.Count > 0)
                            {
                                string alarm = logs[0];
                                EventLogMessage log = EventLogMessage.Build(alarm, CurrentDescriptor.Readers);

                                if (log.IsValid)
                                {
                                    if (log.QualifiesAsOfflineLog)
                                    {
                                        // Preprocess AccessGranted events once we located the right Card/Qualification
                                        if (log is IAccessLogConvertible esta)
                                        {
                                            // An offline-qualified message that converts to an
                                            // access decision becomes a log entry.
                                            if (esta.ConvertToAccessLog(this) is OfflineLogEntry.AccessDecision loge)
                                            {
                                                logEntries.Add(loge);
                                            }
                                        }
                                    }

                                    // Compare Entry Time from HID to last stored ouput event.
                                    if (log is IInputStateConvertible)
                                    {
                                        // Input-state messages update the input state logs,
                                        // comparing the unit's entry time with the last stored
                                        // output event.
                                        var inputLog = (IInputStateConvertible)log;
                                        inputLog.UpdateInputState(this, log.MessageTime, inputLogs);
                                    }

                                    // Apply the configured changes required for the ZoneResulting state.
                                    if (log is IIOEventNumber)
                                    {
                                        // The event number is looked up in the original mapping
                                        // table. Events with no mapping, or a unit GUID that is
                                        // empty, produce no zone entry.
                                        var evt = m_htOriginalZoneIOLinkingMappings[((IIOEventNumber)log).IOEventNumber.ToString()] as ZoneLinkingMapping;
                                        bool OK = (evt != null);
                                        if (OK == true)
                                        {
                                            Guid targetId = UnitGuid.Value;
                                            OK = !(targetId.Equals(Guid.Empty));
                                            if (OK == true)
                                            {
                                                bool invalidState = false;
                                                ZoneStateInfo state = m_htZoneStates[evt.ZoneGuid] as ZoneStateInfo;
                                                if (state != null)
                                                {
                                                    try
                                                    {
                                                        // The zone state is updated unless the event is
                                                        // blocked as responsive only to active transitions;
                                                        // an InvalidOperationException leaves the state as
                                                        // it was.
                                                        if (!IsEventBlockedBecauseOnlyResponsiveToActiveTransition(evt, log))
                                                        {
                                                            UpdateZoneState(evt, state, false, out invalidState);
                                                        }
                                                    }
                                                    catch (InvalidOperationException)
                                                    {
                                                        // Curently we don't implement extended load of state
                                                    }
                                                }
                                                else
                                                {
                                                    invalidState = true;
                                                }
                                                // A mapping with a non-zero event id whose zone
                                                // state is missing or was judged invalid produces a
                                                // raised zone event at the message's time.
                                                if (evt.EventId != 0 && invalidState)
                                                {
                                                    logEntries.Add(new OfflineLogEntry.ZoneEvent.ZoneEventRaised(log.MessageTime, evt.ZoneGuid, targetId, evt.EventId));
                                                }
                                            }
                                        }
                                    }
                                }
                                logs.RemoveAt(0);
                            }
                            #endregion
                        }

                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                if (!IsDisposed)
                {
                    OnTrace($"An exception occurred while processing offline logs: {ex}");
                }
                success = false;
            }
            finally
            {
                // Runs on success and failure alike: the transition time is recorded and the
                // waiting event is set, so TryGetSynchronizationWorkflow can go ahead.
                if (!IsDisposed)
                {
                    lock (m_objLock)
                    {
                        m_dateOfflineToOnlineTransition = DateTime.UtcNow;
                    }

                    OnTrace("ProcessOfflineLogs END");
                    m_eventOfflineLogProcessed.Set();
                }
            }

            // All work above runs synchronously on the caller's thread, including the sleeps, and
            // the result is returned as a completed task.
            return Task.FromResult(new OfflineLogsDownloadResult { Success = success, LogEntries = logEntries.ToArray(), InputLogEntries = inputLogs });
        }
        #endregion

        /// <summary>
        /// Callback function for the command channel when it detects a telnet connection break
        /// </summary>
        private void TelnetConnectionLost()
        {
            // The stack trace is recorded to show where the loss was detected before the
            // connection is closed.
            Logger.TraceDebug(new TraceEntry
            {
                Message = $"Telnet connection is lost. Closing connection with unit.",
                DetailedMessage = Environment.StackTrace
            });

            CloseConnection();
        }

        /// <summary>
        /// Responsible for setting the current time on the HID Unit
        /// </summary>
        public void SetDateTime(DateTime dtUtc)
        {
            if (m_oVertXManager != null)
            {
                m_oVertXManager.SetTime(dtUtc);
            }
        }

        /// <summary>
        /// Updates the input XML data of the descriptor without altering the unit's state in any manner
        /// </summary>
        /// <param name="szUniqueID">The input unique Id to update</param>
        /// <param name="szXml">The new XML data</param>
        public override void UpdateInputDescriptor(string szUniqueID, string szXml)
        {
            // The first input whose UniqueID matches gets the XML; when none matches, only a
            // warning is traced.
            foreach (VertXInputExtension oInput in InputExtensions.ToArray())//Convert into an array to enforce a clone
            {
                if ((oInput.Descriptor as InputDescriptor).UniqueID == szUniqueID)
                {
                    Logger.TracePerformance(new TraceEntry { Message = $"Found input {szUniqueID}. Applying settings." });
                    oInput.ApplySettings(szXml);
                    return;
                }
            }

            Logger.TraceInformation(new TraceEntry { Message = $"Warning: Could not find input {szUniqueID}" });
        }

        /// <summary>
        /// Updates the output XML data of the descriptor without altering the unit's state in any manner
        /// </summary>
        /// <param name="szUniqueID">The output unique Id to update</param>
        /// <param name="szXml">The new XML data</param>
        public override void UpdateOutputDescriptor(string szUniqueID, string szXml)
        {
            // Applies the XML to the first matching output; when no output matches nothing
            // happens.
            foreach (OutputExtension oOutput in OutputExtensions)
            {
                if ((oOutput.Descriptor as OutputDescriptor).UniqueID == szUniqueID)
                {
                    oOutput.ApplySettings(null, szXml);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Clear the eeprom cache so that the next time we query an eeprom value, we get the latest value
        /// Clears all cache for all interfaces
        /// </summary>
        public void ClearEEPROMCache()
        {
            // Clearing does nothing until OnWorkflowCompleted has created the EEPROM manager; the
            // two overloads below follow the same rule.
            if (m_oEEPROM != null)
            {
                m_oEEPROM.ClearAll();
            }
        }

        /// <summary>
        /// Clear the eeprom cache so that the next time we query an eeprom value, we get the latest value
        /// Clears cache for the interfaces specified
        /// </summary>
        /// <param name="eepromInterfaces">The list of interfaces to clear the cache for</param>
        public override void ClearCachedEEPROMSettings(List<Descriptor.EEPROMInterface> eepromInterfaces)
        {
            if (m_oEEPROM != null)
            {
                m_oEEPROM.ClearCachedEEPROMSettings(eepromInterfaces);
            }
        }

        /// <summary>
        /// Clear the eeprom cache so that the next time we query an eeprom value, we get the latest value
        /// Clears cache for the specified setting
        /// </summary>
        /// <param name="type">The board type</param>
        /// <param name="interfaceID">The interface id to clear the cache for</param>
        /// <param name="address">The eeprom address</param>
        public override void ClearCachedEEPROMSetting(BoardType type, int interfaceID, ushort address)
        {
            if (m_oEEPROM != null)
            {
                m_oEEPROM.ClearCachedEEPROMSetting(type, interfaceID, address);
            }
        }

        /// <summary>
        /// Gets the number of times that a given eeprom setting has been written to. Returns 0 if no value stored for that setting
        /// </summary>
        /// <param name="interfaceID">The interface ID.</param>
        /// <param name="eepromAddress">The eeprom address.</param>
        /// <returns>The number of times according to the EEPROM Cache</returns>
        public override uint GetEEPROMWriteCount(int interfaceID, ushort eepromAddress)
        {
            // Reports 0 before the EEPROM manager exists, the same as for a setting that was never
            // written.
            if (m_oEEPROM == null)
            {
                return 0;
            }

            return m_oEEPROM.GetEEPROMWriteCount(interfaceID, eepromAddress);
        }

        /// <summary>
        /// Retrieves the lockdown status from the unit's memory
        /// </summary>
        /// <returns>Lockdown status</returns>
        public override bool GetScheduleConfigLockdown()
        {
            return ConfigManager.ScheduleConfig.Lockdown;
        }

        /// <summary>
        /// Indicates that an action pending has been completed
        /// </summary>
        /// <param name="action">Action that was pending</param>
        /// <param name="success">Result of the action execution</param>
        private void ReportActionComplete(VertXSpecificActionType action, bool success)
        {
            // Raised synchronously on the calling thread, only when at least one handler is
            // attached.
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionCompletedEventArgs { CompletedAction = action, CompletedSuccessfully = success });
            }
        }

        /// <summary>
        /// Performs a query of the AD values of the interface ids specified within the oADValueAction
        /// </summary>
        /// <param name="oADValueAction">The query info</param>
        private void DoQueryADValueAction(Guid guidUnit, QueryADValueAction oADValueAction)
        {
            // Does nothing while not connected. A missing or invalid response stops the method at
            // once without raising the update, although values stored earlier in the loop stay in
            // the descriptor.
            if (m_fIsConnected == false) return;
            bool fReportToChangedMethod = false;
            foreach (QueryADValueAction.InterfaceAndAddress address in oADValueAction.Query)
            {
                try
                {
                    ReadA2DResponse response = null;
                    if (m_oVertXManager != null)
                    {
                        response = m_oVertXManager.QueryA2D(address.InterfaceID, address.Address);
                    }

                    /*If any interface cannot be read, no sense in setting descriptors to a partial measurement.  
                         * 
                         * If we alternate messages, if this is a normal event having something else one cycle and having it 
                         * show up in the OL will make people think we have more FIFO poses than we really do.  
                         * 
                         * If this is a transient event like having your hand on the lintel and having something show 
                         * up in the online or offline can be a real distraction.   So instead we wait for AD value to be
                         * cleared then we report.
                         */
                    if (response == null) return;
                    if (response.IsValid == false) return;

                    // The A/D value is stored as ushort, and one descriptor-updated event is
                    // raised after the loop.
                    CurrentDescriptor.SetA2DValue(address.InterfaceType, address.InterfaceID, address.Address, (ushort)response.CurrentADValue);
                    fReportToChangedMethod = true;
                }
                catch (Exception) { }//addresses don't exist in the majority of cases
            }

            if (fReportToChangedMethod)
            {
                if (Logger.IsDebugEnabled)
                {
                    TraceEntry message = new TraceEntry { Message = $"DoQueryADValueAction: Performed update for unit {guidUnit}" };
                    Logger.TraceDebug(message);
                }
                RaiseExtensionDescriptorUpdated();
            }
        }

        /// <summary>
        /// Performs a query of the EEPROM values specified in the query
        /// </summary>
        /// <param name="oEEPROMAction">The query info</param>
        private void DoQueryEEPROMAction(Guid guidUnit, QueryEEPROMAction oEEPROMAction)
        {
            bool fReportToChangedMethod = false;
            if (m_fIsConnected == true)
            {
                foreach (QueryEEPROMAction.InterfaceAndAddress address in oEEPROMAction.Query)
                {
                    try
                    {
                        // Reads the volatile value for each address. Byte settings are widened to
                        // ushort and word settings are stored as they are; other results and
                        // exceptions keep the last value.
                        object oResponse = m_oEEPROM.Get(MemoryType.Volatile, address.InterfaceID, CurrentDescriptor.IsEdgeEvo, address.Address);

                        ByteSetting oByteSetting = oResponse as ByteSetting;
                        if (oByteSetting != null)
                        {
                            CurrentDescriptor.SetEEPROMSetting(address.InterfaceType, address.InterfaceID, address.Address, (ushort)oByteSetting.Value); ;
                            fReportToChangedMethod = true;
                            continue;
                        }
                        WordSetting oWordSetting = oResponse as WordSetting;
                        if (oWordSetting != null)
                        {
                            CurrentDescriptor.SetEEPROMSetting(address.InterfaceType, address.InterfaceID, address.Address, oWordSetting.Value); ;
                            fReportToChangedMethod = true;
                            continue;
                        }
                    }
                    catch { }//Inputs may not exist so we retain the last reported values....
                }
            }

            // A single descriptor-updated event covers every value changed in the loop.
            if (fReportToChangedMethod)
            {
                RaiseExtensionDescriptorUpdated();
            }
        }

        public void DebugOutputEventMapping()
        {
            // Writes one "key => mapping" line per entry of the current zone map, followed by a
            // blank line.
            foreach (object key in m_htZoneIOLinkingMappings.Keys)
            {
                DebugMethodContext.Output.AppendLine($"{key} => {m_htZoneIOLinkingMappings[key]}");
            }
            DebugMethodContext.Output.AppendLine();
        }

        public override Task DoAction(string strXmlAction)
        {
            IDatastoreProxy proxy = Proxy;
            // Requires the unit to have a GUID, since Value is read before the action type is
            // known.
            Guid unitGuid = UnitGuid.Value;

            VertXSpecificAction action = VertXSpecificActionBuilder.Deserialize(strXmlAction);

            // Only A/D and EEPROM queries are handled; every other action type also completes with
            // true without doing anything.
            if (action is QueryADValueAction queryADValueAction)
            {
                DoQueryADValueAction(unitGuid, queryADValueAction);
                return Task.FromResult(true);
            }

            if (action is QueryEEPROMAction queryEEPROMAction)
            {
                DoQueryEEPROMAction(unitGuid, queryEEPROMAction);
                return Task.FromResult(true);
            }

            return Task.FromResult(true);
        }

        #region implements ISupportLockdown

        /// <summary>
        /// Engages or disengages the lockdown through the schedule configuration of the unit.
        /// </summary>
        /// <param name="engage">true to engage lockdown, false to disengage</param>
        /// <returns>Task to indicate when the operation succeeds.</returns>
        public Task<bool> EngageLockdownAsync(bool engage, bool onlyIfDifferent)
        {
            // The difference is measured before the new value is stored, so onlyIfDifferent
            // compares against the previous lockdown state.
            bool different = (ConfigManager.ScheduleConfig.Lockdown != engage);
            ConfigManager.ScheduleConfig.Lockdown = engage;

            // When engaging the lockdown, clear the auto unlock override of every door of the unit
            if (engage)
            {
                // Engaging clears every door's auto-unlock override and saves the datastore,
                // waiting for the work item before going on.
                Proxy.EntityManager.QueueAndWaitUpdateWorkItem(() =>
                {
                    foreach (Guid doorId in ProxyUnit.Doors)
                    {
                        var door = Proxy.EntityManager.GetEntity<IBODoor>(doorId);
                        if (door != null)
                        {
                            door.AutoUnlockOverride = null;
                        }
                    }
                    Proxy.EntityManager.SafeUpdateDS();
                });
            }

            // A sync is requested, and true returned, when forced or when the state changed. For
            // example, already engaged with engage and onlyIfDifferent both true gives no sync and
            // false.
            if (onlyIfDifferent == false || different == true)
            {
                RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.AlarmActivationStates);
                return Task.FromResult(true);
            }
            return Task.FromResult(false);
        }
        #endregion

        public override IInputExtension GetInputExtension(IInput oInputDesc)
        {
            InputDescriptor oInputDescriptor = oInputDesc as InputDescriptor;
            // Only descriptors of this device, matched by serial number, are searched; a snapshot
            // of the list is used and null means not found. The output and reader lookups below
            // work the same way.
            if (oInputDescriptor.DeviceSerial.Equals(CurrentDescriptor.SerialNumber))
            {
                foreach (VertXInputExtension oInput in InputExtensions.ToArray())
                {//Convert into an array to enforce a clone
                    if ((oInput.Descriptor as InputDescriptor).UniqueID.Equals(oInputDescriptor.UniqueID))
                    {
                        return oInput;
                    }
                }
            }
            return null;
        }

        public override IOutputExtension GetOutputExtension(IOutput oOutputDesc)
        {
            OutputDescriptor oOutputDescriptor = oOutputDesc as OutputDescriptor;
            if (oOutputDescriptor.DeviceSerial.Equals(CurrentDescriptor.SerialNumber))
            {
                foreach (OutputExtension oOutput in OutputExtensions.ToArray())
                {//Convert into an array to enforce a clone
                    if ((oOutput.Descriptor as OutputDescriptor).UniqueID.Equals(oOutputDescriptor.UniqueID))
                    {
                        return oOutput;
                    }
                }
            }
            return null;
        }

        public override IReaderExtension GetReaderExtension(IReader oReaderDesc)
        {
            ReaderDescriptor oReaderDescriptor = oReaderDesc as ReaderDescriptor;
            if (oReaderDescriptor.DeviceSerial.Equals(CurrentDescriptor.SerialNumber))
            {
                foreach (ReaderExtension oReader in ReaderExtensions.ToArray())
                {//Convert into an array to enforce a clone
                    if ((oReader.Descriptor as ReaderDescriptor).UniqueID.Equals(oReaderDescriptor.UniqueID))
                    {
                        return oReader;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Requests the VertX Unit to restart
        /// </summary>
        public override void ResetUnit()
        {
            // The reboot command is sent and the extension marks itself disconnected at once,
            // without waiting for the unit to go down.
            CommunicationClient.RebootUnit();
            RaiseDisconnected("ResetUnit");
        }

        public override void SaveDeviceState(DateTime timestamp, ICredential credential)
        {
            // Runs in the background and returns at once. Only undecoded Wiegand credentials are
            // handled, and every failure, including creating the folder, is silently dropped.
            Task.Run(() =>
            {
                try
                {
                    if (credential is TUndecodedWiegand)
                    {
                        // The folder name joins the timestamp as yyyyMMdd-HHmmss with the
                        // wrapper's short MAC converted into a path-safe form, under Diagnostic in
                        // the application base directory.
                        var directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $"Diagnostic\\{timestamp.Year:d4}{timestamp.Month:d2}{timestamp.Day:d2}-{timestamp.Hour:d2}{timestamp.Minute:d2}{timestamp.Second:d2}_{AccessControl.Extensions.HID.VertX.DataModel.Helpers.VertXFileLocation.ConvertMacAddressToValidPathFormat(VertXWrapper.ShortMacAddress)}");

                        if (!Directory.Exists(directory))
                        {
                            try
                            {
                                Directory.CreateDirectory(directory);
                            }
                            catch (Exception)
                            {
                                return;
                            }
                        }
                        try
                        {
                            TUndecodedWiegand card = credential as TUndecodedWiegand;
                            // The raw card bits have their byte order switched before the
                            // diagnostic files are written with them.
                            ConfigManager.DumpDiagnosticFiles(directory, AccessControl.Extensions.HID.VertX.DataModel.Helpers.CredentialConversion.SwitchBytesSynergisToVertX(card.RawData, (int)card.BitLength));
                        }
                        catch { }
                    }
                }
                catch
                {

                }
            });

            return;
        }
    }
}
