/*
 * Represents one reader on a VertX gateway extension and turns reader-level requests (PIN entry,
 * deny, ignore, LED) into output commands on the parent ExtensionBase, addressed by the
 * descriptor's interface ID and codes. In the other direction, gateway events handed to its
 * Process methods become access request, granted, denied or tamper events raised through the base
 * class. The constructor subscribes to the task manager's OnTaskStarted event so the tamper
 * debounce can be kicked when the door schedules task starts, and Dispose removes that
 * subscription and drops the parent reference. Credential list operations keep no list here and
 * only report back through their callbacks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Lantedor;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.Inputs;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Credentials;
using Lantedor.Synergis.Common.Config.Enumerations;
using OutputState = Lantedor.Synergis.Common.Enumerations.OutputState;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// Represents a reader extension of the VertX Gateway
    /// </summary>
    public class ReaderExtension : ReaderExtensionBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// Supplies the interface ID, reader position, board type and the output codes (PIN
        /// request, deny, green LED) used by every command this reader sends.
        /// </summary>
        private readonly ReaderDescriptor m_oDescriptor;
        /// <summary>
        /// Parent extension through which all commands are sent; Dispose sets it to null, so
        /// members that dereference it without a null check cannot be used after disposal.
        /// </summary>
        private ExtensionBase m_oExtension;
        // Tamper Debounce on Task Restart feature implementation
        private readonly TamperDebounce m_oTamperDebounceOnTaskRestart;
        /// <summary>
        /// Output state value passed with DenyCode in DenyAccess.
        /// </summary>
        private const int Deny = 2;
        private bool m_disposed;
        /// <summary>
        /// Created lazily by SetReaderLedIfNeeded and reused for every later LED restore.
        /// </summary>
        private Timer m_resetReaderTimer;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the reader descriptor.
        /// </summary>
        /// <value></value>
        public override IReader Descriptor
        {
            get { return m_oDescriptor; }
        }

        public IDeviceExtension Parent
        {
            get { return m_oExtension; }
        }

        #endregion

        #region Constructor

        [SuppressMessage("FSharpFunc.Invoke", "IDE1006", Justification = "FSharpFunc.Invoke starts with lower case letter, we cannot change that.")]
        public ReaderExtension(ExtensionBase oExtension, ReaderDescriptor oDescriptor) : base(oExtension.EventTarget, oDescriptor.UniqueID)
        {
            m_oDescriptor = oDescriptor;
            m_oExtension = oExtension;
            // Tamper Debounce on Task Restart feature implementation
            m_oTamperDebounceOnTaskRestart = new TamperDebounce(VertXConfiguration.Config.TamperDebounceAfterRestartTimeout);
            // This subscription lets the task manager hold a reference to this reader until
            // Dispose removes it.
            oExtension.VertXTaskManager.OnTaskStarted += VertXWrapper_OnTaskStarted;
        }

        #endregion //Constructor

        #region Dispose 

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first one.
            if (!m_disposed)
            {
                if (disposing)
                {
                    // Free any other managed objects here.

                    // Tamper Debounce on Task Restart feature implementation
                    m_oTamperDebounceOnTaskRestart?.Dispose();

                    if (m_oExtension?.VertXTaskManager != null)
                    {
                        // Unsubscribing stops the task manager from calling
                        // VertXWrapper_OnTaskStarted on a disposed reader and from keeping it
                        // alive.
                        m_oExtension.VertXTaskManager.OnTaskStarted -= VertXWrapper_OnTaskStarted;
                    }

                    m_oExtension = null;
                }

                m_disposed = true;
            }
        }

        #endregion //Dispose

        #region IReaderExtensionOperations Members

        /// <summary>
        /// No internal list is kept, so the callback is told at once that clearing succeeded; a
        /// null callback makes the call do nothing.
        /// </summary>
        public void BeginClearCredentialsInternalList(VoidDelegate<IReaderExtension, bool> oClearedCredentials)
        {
            if (oClearedCredentials != null)
            {
                oClearedCredentials(this, true);
            }
        }

        public void BeginDownloadCredentialsInternalList(VoidDelegate<IReaderExtension, bool> oDownloadedCredentials)
        {
            if (oDownloadedCredentials != null)
            {
                oDownloadedCredentials(this, true);
            }
        }

        /// <summary>
        /// Unlike the clear, download and remove operations, this always reports false to the
        /// callback, and the credential list and the helper delegates are never used.
        /// </summary>
        public void BeginSetCredentialsInternalList(VoidDelegate<IReaderExtension, bool> pfCallback, VoidDelegate<VoidDelegate> pfQueueOfflineSyncWorkItem,
            VoidDelegate pfPingWDThread, TCredentialsList lstCredentials)
        {
            if (pfCallback != null)
            {
                pfCallback(this, false);
            }
        }

        #endregion


        #region IDeviceExtensionScan

        /// <summary>
        /// Requests a PIN entry on the reader.
        /// </summary>
        /// <param name="timeout">the amount of time to wait for the PIN</param>
        public override void RequestPIN(TimeSpan timeout)
        {
            // The parent extension finds the physical reader from the interface ID and reader
            // position.
            m_oExtension.RequestPIN(m_oDescriptor.InterfaceID, m_oDescriptor.ReaderPosition, timeout);
        }

        #endregion
    
        #region IReaderExtensionOperations

        /// <summary>
        /// Acknowledge the reader access request.
        /// </summary>
        public override void IgnoreAccessRequest()
        {
            // Turns the PIN request output off with a blocking call, so the LED check below runs
            // only after the command has returned.
            m_oExtension.SetCommandOutputFunction(m_oDescriptor.InterfaceID, (int) m_oDescriptor.PinRequestCode, (int) OutputState.Off, ExtensionBase.CallType.Blocking);
            SetReaderLedIfNeeded();
        }

        private void SetReaderLedIfNeeded()
        {
            // The LED restore only applies to one extension subtype, and only while the parent
            // extension reports this reader's door as unlocked by schedule.
            if ((int)m_oExtension.DeviceExtensionDescriptor.ExtensionSubType == ((int)HIDEntityDefinition.VertX_V1500_Ralteza_Descriptor ) && m_oExtension.DoorIsUnlockedBySchedule(this))
            {
                // Restore the reader LED a few seconds later without blocking the gateway thread
                if (m_resetReaderTimer == null)
                    m_resetReaderTimer = new Timer(OnTimerResetReaderLed);
                // One-shot: fires once after 3000 ms; another call before it fires restarts the 3
                // second countdown instead of queuing a second restore.
                m_resetReaderTimer.Change(3000, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Runs on a thread pool thread; the catch keeps a failed LED command from escaping the
        /// timer callback, where an unhandled exception would end the process.
        /// </summary>
        private void OnTimerResetReaderLed(object state)
        {
            try
            {
                SetReaderLed(true);
            }
            catch (Exception e)
            {
                // The null-conditional calls allow for the callback firing after Dispose has
                // cleared m_oExtension.
                m_oExtension?.ExposedLogger?.TraceError(e, $"An error occurred while setting the reader LED: {e.Message}");
            }
        }

        /// <summary>
        /// Removes a single credential from the internal list.
        /// </summary>
        /// <param name="oCallbackRemoved">The callback invoked once the credential is removed.</param>
        /// <param name="oCredential">The oCredential.</param>
        public void RemoveInternalCredential(VoidDelegate<IReaderExtension, bool> oCallbackRemoved, ICredential oCredential)
        {
            if (oCallbackRemoved != null)
            {
                oCallbackRemoved(this, true);
            }
        }

        /// <summary>
        /// Request to deny the current access.
        /// </summary>
        public override void DenyAccess()
        {
            // A negative DenyCode means no deny output is configured, and then nothing is sent.
            if (m_oDescriptor.DenyCode >= 0)
            {
                m_oExtension.SetCommandOutputFunction(m_oDescriptor.InterfaceID, m_oDescriptor.DenyCode, Deny, ExtensionBase.CallType.NonBlocking);
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Processes the access request.
        /// </summary>
        /// <param name="oCredential1">An ICredential-based object</param>
        /// <param name="oCredential2">Another ICredential-based object or null</param>
        /// <param name="eDisposition">The disposition of the access request.</param>
        /// <param name="dtEventTimestamp">The timestamp of when the event occured.</param>
        public void ProcessAccessRequest(ICredential oCredential1, ICredential oCredential2, MixedModeAccessRequestEventArgs.AccessDisposition eDisposition, DateTime dtEventTimestamp)
        {
            // The firmware version is read even when lockdown denies the request, although only
            // the mixed-mode event uses it.
            var firmwareVersion = m_oExtension.GetFirmwareVersion();
            
            if (!m_oExtension.GetScheduleConfigLockdown())
            {
                // Both credentials go into the event, so the second array entry is null when only
                // one credential was presented.
                RaiseMixedModeAccessRequest(new VertXMixedModeAccessRequestEventArgs(dtEventTimestamp, eDisposition, firmwareVersion, new[] {oCredential1, oCredential2}));
            }
            else
            {
                m_oExtension?.ExposedLogger?.TraceDebug($"Denying access request because the unit is in lockdown.");
                // Under lockdown only the first credential is reported, with the default deny
                // subtype as the reason.
                ProcessDenied(dtEventTimestamp, oCredential1, default(AccessPointDeniedEventSubType));
            }
        }

        /// <summary>
        /// Wraps the single credential in identification info and raises an AccessGrantedResponse
        /// through the base class.
        /// </summary>
        public void ProcessAccesGranted(DateTime dtEvent, ICredential credential)
        { 
            var oEventArgs = new Lantedor.AccessControl.Interfaces.AccessResponses.AccessIdentificationInfo()
                             {
                                 CredentialsUsed = new[] { credential }
                             };

            var requestEventArgs = new EventArgs<Lantedor.AccessControl.Interfaces.AccessResponses.Event>
                                   (
                                       new Lantedor.AccessControl.Interfaces.AccessResponses.AccessGrantedResponse(dtEvent, oEventArgs)
                                   );

            OnEventReceived( requestEventArgs );
        }

        /// <summary>
        /// Same shape as ProcessAccesGranted but raises an AccessDeniedResponse carrying the
        /// caller's deny reason.
        /// </summary>
        public void ProcessDenied(DateTime timestampUtc, ICredential credential, AccessPointDeniedEventSubType denyReason)
        {
            var oEventArgs = new Lantedor.AccessControl.Interfaces.AccessResponses.AccessIdentificationInfo()
                             {
                                 CredentialsUsed = new[] { credential }
                             };

            EventArgs<Lantedor.AccessControl.Interfaces.AccessResponses.Event> requestEventArgs = 
                new EventArgs<Lantedor.AccessControl.Interfaces.AccessResponses.Event>
                (
                    new Lantedor.AccessControl.Interfaces.AccessResponses.AccessDeniedResponse(timestampUtc, oEventArgs, denyReason)
                );

            OnEventReceived( requestEventArgs );
        }

        #endregion

        #region Publics


        /// <summary>
        /// Builds the tamper source name from the board type. Example: board RM_IO4 with
        /// interfaceId 5 gives "RM_IO4 [05]". An RM_R4 or RM_DD8 board gives its bare name, and a
        /// board type not listed in the switch gives an empty string.
        /// </summary>
        internal string GetUniqueId(int interfaceId)
        {
            string uniqueId = string.Empty;
            BoardType boardType = m_oDescriptor.Board;

            // An event from the DTC interface is named RM_DTC whatever board the descriptor names.
            if(interfaceId == (int) Interfaces.RM_DTC) // If input event is on the DTC, use DTC as the unique id.
                boardType = BoardType.RM_DTC;

            switch (boardType)
            {
                case BoardType.RM_REL8:
                case BoardType.RM_IO4:
                case BoardType.RM_IO1232:
                    // The d2 format pads the interface ID to two digits, so 5 becomes 05.
                    uniqueId = string.Format("{0} [{1:d2}]", boardType, interfaceId);
                    break;

                case BoardType.RM_R4:
                case BoardType.RM_DD8:
                case BoardType.RM_DTC:
                    {
                        uniqueId = boardType.ToString();
                        break;
                    }
            }

            return uniqueId;
        }


        public void ProcessTamper(DateTime dateTamper, int interfaceId)
        {
            string uniqueId = GetUniqueId(interfaceId);
            RaiseTampered(dateTamper, uniqueId);
        }

        public void SetReaderLed(bool setToGreen)
        {
            // Copying the fields into locals means a Dispose that nulls m_oExtension between the
            // check and the call cannot cause a null dereference.
            ExtensionBase extension = m_oExtension;
            ReaderDescriptor descriptor = m_oDescriptor;
            if (extension != null && descriptor != null)
            {
                // Drives the green LED output: true sends OutputState.On, false sends
                // OutputState.Off, as a blocking call.
                extension.SetCommandOutputFunction(descriptor.InterfaceID, (int) descriptor.GreenLedCode,
                                                   setToGreen
                                                   ? (int) OutputState.On
                                                   : (int) OutputState.Off, ExtensionBase.CallType.Blocking);
            }
        }
        #endregion //Publics

        private void VertXWrapper_OnTaskStarted(GatewayTask eTask)
        {
            // The debounce is kicked only for the DoorSchedules task; other task starts are
            // ignored.
            if (eTask == GatewayTask.DoorSchedules)
            {
                // Tamper Debounce on Task Restart feature implementation
                m_oTamperDebounceOnTaskRestart.Kick();
            }
        }
    }
}
