using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.Inputs;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Utils;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Descriptor = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;
using LantedorInputStates = Lantedor.Synergis.Common.Enumerations.InputState;
using InputState = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses.InputState;
using StatusBits = Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// Implements an input of a VertX extension.
    /// </summary>
    public class VertXInputExtension : AccessControl.Interfaces.Devices.InputExtensionBase, IDisposable
    {
        /// <summary>
        /// Synchronizes access to the input state.
        /// </summary>
        private readonly object SyncLock = new object();

        /// <summary>
        /// Extension on which this input belongs to.
        /// </summary>
        private readonly ExtensionBase m_oExtension;

        /// <summary>
        /// The descriptor of this input.
        /// </summary>
        private readonly InputDescriptor m_oDescriptor;

        /// <summary>
        /// The _tamper debounce on task restart
        /// </summary>
        private readonly TamperDebounce m_oTamperDebounceOnTaskRestart;

        /// <summary>
        /// Whether this instance has been disposed.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Current input state.
        /// </summary>
        public LantedorInputStates CurrentState
        {
            get
            {
                // While the state is unknown, each read starts an asynchronous request and returns
                // the enum's default value. The real value arrives later through SetCurrentState.
                if (!m_eState.HasValue)
                {
                    m_oExtension.GetInputStateAsync(m_oDescriptor);
                }

                return m_eState.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Returns whether the automatic REX mode is active or not.
        /// </summary>
        public override bool AutomaticRequestToExit
        {
            get
            {
                bool active = false;
                ushort address = m_oDescriptor.AutomaticRequestToExitEEPROMAddress;
                // A zero address in the descriptor means the fixed fallback address is read
                // instead.
                ushort defaultAddress = (address == 0) ? (ushort)0x7E00 : address;
                if (m_oExtension.DeviceExtensionDescriptor is global::Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor descriptor)
                {
                    // If the setting is not in the cached EEPROM data, automatic REX is reported
                    // as inactive.
                    if (descriptor.TryGetEEPROMSetting(m_oDescriptor.Board, m_oDescriptor.InterfaceID, defaultAddress, out ushort setting, out _))
                    {
                        active = (setting == 1);
                    }
                }
                return active;
            }
        }

        /// <summary>
        /// Can this door be used to detect the HID Forced Door.
        /// </summary>
        /// <returns></returns>
        public override bool CanDetectDoorForcedOpen
        {
            get
            {
                return m_oDescriptor.CanDetectForceDoor;
            }
        }

        /// <summary>
        /// Can this door be used to detect the HID Door Open Too Long.
        /// </summary>
        /// <returns></returns>
        public override bool CanDetectDoorOpenTooLong
        {
            get
            {
                var canDetect = m_oDescriptor.CanDetectDoorOpenTooLong;
                if (!canDetect)
                {
                    return false;
                }

                if (m_oExtension.DeviceExtensionDescriptor is global::Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor descriptor)
                {
                    // On EdgePlus, open-too-long detection is available only while automatic REX
                    // is on.
                    if (descriptor.BoardType == BoardType.EdgePlus && !AutomaticRequestToExit)
                    {
                        canDetect = false;
                    }
                }
                return canDetect;
            }
        }

        /// <summary>
        /// True if the input is in a forced state.
        /// False if the input is not.
        /// </summary>
        private bool m_fForcedDoor;

        /// <summary>
        /// The state of the input.
        /// </summary>
        private LantedorInputStates? m_eState;

        private readonly VertXTaskStartDebounceTimer m_oInputDebounceOnTaskRestart = new VertXTaskStartDebounceTimer();

        /// <summary>
        /// VertXInput Constructor.
        /// </summary>
        /// <param name="oExtension">Gateway implementation parent</param>
        /// <param name="oDescriptor">VertX Descriptor</param>
        public VertXInputExtension(ExtensionBase oExtension, InputDescriptor oDescriptor)
            : base(oExtension, oDescriptor, oDescriptor.UniqueID)
        {
            m_oExtension = oExtension;
            // The descriptor is read back through the base class, which receives oDescriptor in
            // the constructor call above.
            m_oDescriptor = (InputDescriptor)Descriptor;
            // The tamper debounce uses the same restart timeout as the input debounce timer.
            m_oTamperDebounceOnTaskRestart = new TamperDebounce(VertXConfiguration.Config.TamperDebounceAfterRestartTimeout);
            m_oInputDebounceOnTaskRestart.OnDebounceTimeout += m_oTaskRestartDebouncer_OnDebounceTimeout;
            // This subscription is removed in Dispose. Without that, the task manager would keep
            // this input alive.
            oExtension.VertXTaskManager.OnTaskStarted += VertXWrapper_OnTaskStarted;
        }

        public void Dispose()
        {
            Dispose(true /*disposing*/);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose Internal
        /// </summary>
        /// <param name="disposing"></param>
        protected void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    m_oTamperDebounceOnTaskRestart?.Dispose();
                    if (m_oInputDebounceOnTaskRestart != null)
                    {
                        // The handler is detached before the timer is disposed, so a late timeout
                        // cannot reach this input.
                        m_oInputDebounceOnTaskRestart.OnDebounceTimeout -= m_oTaskRestartDebouncer_OnDebounceTimeout;
                        m_oInputDebounceOnTaskRestart.Dispose();
                    }

                    if (m_oExtension != null && m_oExtension.VertXTaskManager != null)
                    {
                        m_oExtension.VertXTaskManager.OnTaskStarted -= VertXWrapper_OnTaskStarted;
                    }
                }

                // The instance is marked disposed even when called with disposing false, so a
                // later Dispose(true) releases nothing.
                m_disposed = true;
            }
        }

        /// <summary>
        /// Sets the current state and issue event if it changes.
        /// </summary>
        /// <param name="eState">The _edge _input state.</param>
        /// <param name="dtTimestamp">Timestamp of the current state</param>
        /// <param name="isOffline">Whether the event was generated while offline or not</param>
        public void SetCurrentState(LantedorInputStates eState, DateTime dtTimestamp, bool isOffline)
        {
            bool raiseStateChangedEvent;
            lock (SyncLock)
            {
                // The state is stored even when the event is held back by the restart debounce.
                // That lets the debounce timeout compare the final state with the state at its
                // start and raise a single catch-up event.
                raiseStateChangedEvent = (!m_eState.HasValue || (m_eState.Value != eState));
                if (raiseStateChangedEvent && m_oInputDebounceOnTaskRestart.DebounceInProgress)
                {
                    // Don't raise event if the debounce is in progress.
                    raiseStateChangedEvent = false;
                }

                m_eState = eState;
                // The forced flag is cleared only on Normal. Open or Trouble keep it set, so
                // DoorForcedOpen stays silent until the door has returned to Normal.
                if (m_fForcedDoor && eState == LantedorInputStates.Normal)
                {
                    m_fForcedDoor = false;
                }
            }
                    
            // Outside of the lock, we send events to avoid dead locks.
            if (raiseStateChangedEvent && !isOffline)
            {
                RaiseInputStateChanged(eState, dtTimestamp);
            }
        }

        #region Input Settings Overrides
        /// <summary>
        /// Begins the Door Held Open time setting.
        /// </summary>
        /// <param name="pfCallback">The callback delegate to invoke once set.</param>
        /// <param name="nDoorHeldTime">Door Held Open time.</param>
        public override void BeginSetDoorHeldOpenTime(VoidDelegate<global::Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IInputExtension> pfCallback, uint nDoorHeldTime)
        {
            BoardType board = m_oDescriptor.Board;

            // max value
            if (nDoorHeldTime > 1620)
            {
                nDoorHeldTime = 1620;
            }

            switch (board)
            {
                case BoardType.V100:
                case BoardType.EdgePlus:
                    BeginSetDoorHeldOpenTimeV100(pfCallback, nDoorHeldTime);
                    break;
                case BoardType.V100r4:
                case BoardType.V2000:
                    BeginSetDoorHeldOpenTimeV2000(pfCallback, nDoorHeldTime);
                    break;
                case BoardType.EdgeEVO:
                    BeginSetDoorHeldOpenTimeEdge(pfCallback, nDoorHeldTime);
                    break;
                // Boards without a held-open setting write nothing but still complete the
                // callback.
                default:
                    if (pfCallback != null)
                    {
                        pfCallback(this);
                    }

                    break;
            }
        }

        /// <summary>
        /// Begin setting automatic request to exit. When the REX automatic mode is enable, calling 'Request to Exit' will unlock the corresponding door.
        /// </summary>
        /// <param name="callback">The callback delegate to invoke once set.</param>
        /// <param name="isRexUnlocking">If isRexUnlocking is true, Automatic REX mode is enable. When the REX automatic mode is enable, calling 'Request to Exit' will unlock the corresponding door.</param>
        public override void BeginSetAutomaticRequestToExit(VoidDelegate<global::Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IInputExtension> callback, bool isRexUnlocking)
        {
            // Automatic REX is written as 1 for on and 0 for off. This matches the getter, which
            // treats only 1 as active.
            ushort value = (ushort)(isRexUnlocking ? 0x0001 : 0x0000);
            ushort address = m_oDescriptor.AutomaticRequestToExitEEPROMAddress;
            if (address == 0)
            {
                address = 0x7E00;
            }
            if (!(m_oExtension.DeviceExtensionDescriptor is global::Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor descriptor))
            {
                return;
            }

            // By default the write happens only when the cached value differs. Under schedule
            // lockdown, the cache is also refreshed for this address.
            var writeCondition = WriteEepromCondition.IfDifferent;
            if (m_oExtension.GetScheduleConfigLockdown())
            {
                writeCondition = WriteEepromCondition.ForceAlways;
            }
            else if (!isRexUnlocking && descriptor.IsEdgeEvo && descriptor.ParsedFirmwareVersion < ExtensionBase.RexDoesNotUnlockDoorMinVersion)
            {
                // In very old versions of EdgeEvo, setting REX to 0x0000 will NOT unlock the corresponding door.
                // It means that normal REX no longer work correctly when part of an unlock schedule.
                // This workaround is to write it on the first registration to have the opposite effect.
                // Meaning - Request to Exit WILL unlocked the REX.  Sigh.
                // So we write (once and only once) 0x0000 at the beginning; All remaining writes will write 0x0001 (problem solved).
                writeCondition = WriteEepromCondition.IfFirstWriteThenForce;
            }

            // Set the config.
            UpdateEEPROM(this, address, value, callback, writeCondition /*writeCondition*/);
        }

        /// <summary>
        /// Request to Set the rex open time for the input.
        /// </summary>
        /// <param name="callback">the callback to invoke</param>
        /// <param name="rexOpenTime">the rex open time.</param>
        public override void BeginSetDoorRexOpenTime(VoidDelegate<global::Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IInputExtension> callback, uint rexOpenTime)
        {
            // A non-negative configured override replaces the requested time. The override is
            // still capped below.
            if (MustOverrideRexOpenTime(out uint overrideValueInSeconds))
            {
                rexOpenTime = overrideValueInSeconds;
            }

            // max value
            if (rexOpenTime > 1620)
            {
                rexOpenTime = 1620;
            }

            var rexOpenAddress         = m_oDescriptor.RexOpenTimeEEPROMAddress;
            // Times are stored in 25 ms ticks, so 5 s becomes 5 * 1000 / 25 = 200 and the 1620 s
            // cap becomes 64800, which still fits in a ushort. Convert.ToUInt16 rounds the
            // quotient and throws OverflowException above 65535.
            var geneticTimeMillisecond = Convert.ToUInt16(rexOpenTime * 1000 / 25d);

            // Set the config.
            UpdateEEPROM(this, rexOpenAddress, geneticTimeMillisecond, callback, WriteEepromCondition.IfDifferent /*writeCondition*/);
        }
        #endregion

        #region Events / Commands
        /// <summary>
        /// Process the Input Status Response.
        /// </summary>
        /// <param name="oResponse">The input status response</param>
        /// <param name="dtTimestamp">The timestamp of the response.</param>
        public void ProcessInputStatus(InputStatusResponse oResponse, DateTime dtTimestamp)
        {
            if (oResponse == null || !oResponse.IsValid)
            {
                return;
            }

            // Check if input is in some sort of trouble
            if ((oResponse.InputStates & m_oDescriptor.TroubleBitMask) != 0)
            {
                SetCurrentState(LantedorInputStates.Trouble, dtTimestamp, false /*isOffline*/);
            }
            else if ((oResponse.InputStates & m_oDescriptor.StateBitMask) == m_oDescriptor.StateBitMask)
            {
                SetCurrentState(LantedorInputStates.Open, dtTimestamp, false /*isOffline*/);
            }
            else
            {
                SetCurrentState(LantedorInputStates.Normal, dtTimestamp, false /*isOffline*/);
            }

            // Check to see if the input is in forced state.
            if ((oResponse.InputStates & m_oDescriptor.DoorForcedBitMask) != 0)
            {
                DoorForcedOpen(dtTimestamp, false /*isOffline*/);
            }
        }

        /// <summary>
        /// Applies the specified XML.
        /// </summary>
        /// <param name="szXml">The XML.</param>
        public void ApplySettings(string szXml)
        {
        }

        /// <summary>
        /// Sets the current state.
        /// </summary>
        /// <param name="state">The _input status.</param>
        /// <param name="dtTimestamp">Timestamps the current state setting</param>
        /// <param name="isOffline">Whether the event was generated while offline or not</param>
        public void SetCurrentState(InputState state, DateTime dtTimestamp, bool isOffline)
        {
            // Any value other than Active maps to Normal, so this overload never reports Trouble.
            SetCurrentState(state == InputState.Active ? LantedorInputStates.Open : LantedorInputStates.Normal, dtTimestamp, isOffline);
        }

        /// <summary>
        /// Called when an input is in trouble.
        /// </summary>
        /// <param name="active">if set to <c>true</c> [active].</param>
        /// <param name="dtTimestamp">Timestamps the current state setting</param>
        /// <param name="isOffline">Whether the event was generated while offline or not</param>
        public void IsTrouble(bool active, DateTime dtTimestamp, bool isOffline)
        {
            if (active)
            {
                SetCurrentState(LantedorInputStates.Trouble, dtTimestamp, isOffline);
            }
            // Otherwise, if trouble is off and input state says we're still in trouble we need
            // to request input status.
            else if (CurrentState == LantedorInputStates.Trouble || CurrentState == LantedorInputStates.Violated)
            {
                m_oExtension.GetInputState(m_oDescriptor);
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Gets the unique id.
        /// </summary>
        /// <param name="interfaceId">The interface id.</param>
        /// <returns>The name of the item communicating with the UI</returns>
        internal string GetUniqueId(int interfaceId)
        {
            string Name = string.Empty;

            BoardType boardType = m_oDescriptor.Board;

            // Both Edge and Edge V100-R4 are the same.
            if (interfaceId == (int)BoardId.ALARM_IN)
            {
                boardType = BoardType.Edge;
            }

            // Boards not listed here, EdgePlus among them, get an empty name. The numbered form
            // pads to two digits, so interface 3 on a V100 becomes "V100 [03]".
            switch (boardType)
            {
                case BoardType.V100:
                case BoardType.V2000:
                case BoardType.Panel70:
                    Name = string.Format("{0} [{1:d2}]", boardType.ToString(), interfaceId);
                    break;
                case BoardType.Edge:
                case BoardType.V100r4:
                case BoardType.EdgeEVO:
                    Name = boardType.ToString();
                    break;
            }

            return Name;
        }

        /// <summary>
        /// Sets the door forced open event.
        /// </summary>
        /// <param name="dateEvent">The date event.</param>
        /// <param name="isOffline">Whether the events comes from the ACU being offline or not</param>
        public void DoorForcedOpen(DateTime dateEvent, bool isOffline)
        {
            // Forced-open is reported at most once per episode. SetCurrentState clears the flag
            // when the input returns to Normal.
            if (m_fForcedDoor)
            {
                return;
            }

            m_fForcedDoor = true;

            // we raise an event only if we are online.
            if (!isOffline)
            {
                RaiseDoorForcedOpen(dateEvent);
            }
        }

        /// <summary>
        /// Opens to Open too long.
        /// </summary>
        /// <param name="dateEvent">The date event.</param>
        public void DoorOpenTooLong(DateTime dateEvent)
        {
            RaiseDoorOpenTooLong(dateEvent);
        }
        #endregion
        #region Input Settings
        /// <summary>
        /// Begins the Door Held Open time setting from the user interface.
        /// </summary>
        /// <param name="callback">The callback delegate to invoke once set.</param>
        /// <param name="doorHeldTime">Door Held Open time.</param>
        private void BeginSetDoorHeldOpenTimeV100(VoidDelegate<global::Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IInputExtension> callback, uint doorHeldTime)
        {
            // make sure its not NONE
            StatusBits.V100StatusBit eNormalState = (StatusBits.V100StatusBit)m_oDescriptor.InputID;
            var                      geneticTimeMillisecond = Convert.ToUInt16(doorHeldTime * 1000 / 25d);
            // Inputs other than the door and destination inputs keep 0xFFFF, so nothing is written
            // for them.
            ushort                   matchBoardAddress      = 0xFFFF;
            if (eNormalState == StatusBits.V100StatusBit.DoorDIn)
            {
                matchBoardAddress = 418;
            }
            else if (eNormalState == StatusBits.V100StatusBit.DestDIn)
            {
                matchBoardAddress = 450;
            }

            // Set the config.
            UpdateEEPROM(this, matchBoardAddress, geneticTimeMillisecond, callback, WriteEepromCondition.IfDifferent /*writeCondition*/);
        }

        /// <summary>
        /// Begins the door held open time setting for an edge door.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="doorHeldTime">The door held time.</param>
        private void BeginSetDoorHeldOpenTimeEdge(VoidDelegate<global::Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IInputExtension> callback, uint doorHeldTime)
        {
            // Note: Edge input ID == V100 status bit.
            var inputId = m_oDescriptor.InputID;

            var geneticTimeMillisecond = Convert.ToUInt16(doorHeldTime * 1000 / 25d);
            // On EdgeEVO only the door input has a held-open slot. Every other input leaves the
            // address at 0xFFFF.
            var matchBoardAddress      = (ushort)(inputId == (int)StatusBits.V100StatusBit.DoorDIn
                                              ? 418
                                              : 0xFFFF);

            // Set the config.
            UpdateEEPROM(this, matchBoardAddress, geneticTimeMillisecond, callback, WriteEepromCondition.IfDifferent /*writeCondition*/);
        }

        /// <summary>
        /// Begins the door held open time setting for a V2000.
        /// </summary>
        /// <param name="callback">The callback delegate to invoke once set.</param>
        /// <param name="doorHeldTime">Door Held Open time.</param>
        private void BeginSetDoorHeldOpenTimeV2000(VoidDelegate<global::Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IInputExtension> callback, uint doorHeldTime)
        {
            StatusBits.V2000StatusBit eNormalState = (StatusBits.V2000StatusBit)m_oDescriptor.InputID;
            var                       geneticTimeMillisecond = Convert.ToUInt16(doorHeldTime * 1000 / 25d);
            ushort                    matchBoardAddress      = 0xFFFF;
            if (eNormalState == StatusBits.V2000StatusBit.DoorDIn)
            {
                matchBoardAddress = 418;
            }
            else if (eNormalState == StatusBits.V2000StatusBit.DestDIn)
            {
                matchBoardAddress = 450;
            }

            // Set the config.
            UpdateEEPROM(this, matchBoardAddress, geneticTimeMillisecond, callback, WriteEepromCondition.IfDifferent);
        }

        /// <summary>
        /// Test helper for consumers of Authorization Plugin SDK who wants to test a scenario running the
        /// Access Control Unit in "Time / Status" mode.  In that case, we need to be called to <b>Override</b>
        /// the DoorRexTime values.
        /// </summary>
        /// <returns>True if the DoorRexTime value must be overridden.</returns>
        internal static bool MustOverrideRexOpenTime(out uint rexOpenTimeInSeconds)
        {
            rexOpenTimeInSeconds = 0;
            var ackAndOpenTime = VertXConfiguration.Config.DoorRexOpenTimeInSeconds;
            // A negative setting disables the override. Zero is a valid override and yields an
            // exit time of zero.
            if (ackAndOpenTime < 0)
            {
                return false;
            }
            else
            {
                rexOpenTimeInSeconds = (uint)ackAndOpenTime;
                return true;
            }
        }

        /// <summary>
        /// Writes an EEPROM value of the input's interface and invokes the callback once done.
        /// </summary>
        /// <param name="home">The input owning the setting.</param>
        /// <param name="address">The EEPROM address; 0xFFFF means none.</param>
        /// <param name="value">The value to write.</param>
        /// <param name="callback">The callback delegate to invoke once set.</param>
        /// <param name="writeCondition">When the value must be written.</param>
        private static void UpdateEEPROM(VertXInputExtension home, ushort address, ushort value, VoidDelegate<global::Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IInputExtension> callback, WriteEepromCondition writeCondition)
        {
            if (home == null)
            {
                return;
            }

            ExtensionBase extension = home.m_oExtension;
            InputDescriptor inputDescriptor = home.m_oDescriptor;
            try
            {
                // 0xFFFF means the input has no EEPROM slot for this setting, so only the callback
                // runs.
                if (address != 0xFFFF)
                {
                    if (!(extension.DeviceExtensionDescriptor is global::Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor descriptor))
                    {
                        return;
                    }

                    // An unknown current value is treated as 0xFFFF, so a write is made unless the
                    // new value is 0xFFFF itself.
                    if (!descriptor.TryGetEEPROMSetting(inputDescriptor.Board, inputDescriptor.InterfaceID, address, out ushort currentValue, out _))
                    {
                        currentValue = 0xFFFF;
                    }

                    // The comparison runs for every write condition. The forced conditions only
                    // add the cache clearing that follows.
                    if (currentValue != value)
                    {
                        extension.SetEEPROM(inputDescriptor.InterfaceID, address, value);
                        extension.RaiseExtensionDescriptorUpdated();
                    }

                    // A write count of zero marks the first write for this interface and address,
                    // which is the only time IfFirstWriteThenForce acts.
                    if (writeCondition == WriteEepromCondition.ForceAlways ||
                        (writeCondition == WriteEepromCondition.IfFirstWriteThenForce && extension.GetEEPROMWriteCount(inputDescriptor.InterfaceID, address) == 0))
                    {
                        var interfaces = new List<Descriptor.EEPROMInterface>
                        {
                            new Descriptor.EEPROMInterface
                            {
                                Type        = inputDescriptor.Board,
                                InterfaceID = inputDescriptor.InterfaceID,
                                Settings    = new[] { new Descriptor.EEPROMPair { Address = address, Value = value } }
                            }
                        };
                        extension.ClearCachedEEPROMSettings(interfaces);
                    }
                }
            }
            finally
            {
                // The callback runs even when nothing is written, when the address is 0xFFFF, or
                // when the write throws. An exception still propagates after the callback runs.
                callback?.Invoke(home);
            }
        }
        #endregion
        /// <summary>
        /// Certain events (like task restarts) are only relevant if they last for more than a short period of time. 
        /// For example the Relay Open events which are caused by restarting the READER after a firmware update 
        /// create false alerts in the system.
        /// </summary>
        private class VertXTaskStartDebounceTimer : IDisposable
        {
            /// <summary>
            /// This is the input state captured when the current debounce window opened. It is null
            /// if the state was unknown then.
            /// </summary>
            private LantedorInputStates? m_stateAtStartOfDebounce;

            /// <summary>
            /// The timer.
            /// </summary>
            private readonly Timer m_oTimer;

            private readonly object m_debounceLock = new object();

            private bool m_disposed;

            private readonly AtomicBoolean m_debounceInProgress = new AtomicBoolean();

            public event VoidDelegate<LantedorInputStates?> OnDebounceTimeout;

            public bool DebounceInProgress => m_debounceInProgress.Value;

            public VertXTaskStartDebounceTimer()
            {
                m_oTimer = new Timer(m_oTimer_OnFire, null, Timeout.Infinite, Timeout.Infinite);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Dispose.
            /// </summary>
            protected void Dispose(bool disposing)
            {
                if (!m_disposed)
                {
                    if (disposing)
                    {
                        m_oTimer?.Dispose();
                    }

                    m_disposed = true;
                }
            }

            public void Kick(LantedorInputStates? currentState)
            {
                lock (m_debounceLock)
                {
                    // Only the first kick of a debounce window captures the starting state. Later
                    // kicks only push the end out, so kicks at 0 s and 3 s with timeout T end the
                    // window at 3 s + T.
                    if (!m_debounceInProgress.Value)
                    {
                        m_debounceInProgress.Set(true);
                        m_stateAtStartOfDebounce = currentState;
                    }

                    // This is a one-shot timer because the period is Infinite. Each kick restarts
                    // the full timeout.
                    m_oTimer.Change((int)VertXConfiguration.Config.TamperDebounceAfterRestartTimeout.TotalMilliseconds, Timeout.Infinite);
                }
            }

            private void m_oTimer_OnFire(object state)
            {
                try
                {
                    LantedorInputStates? stateAtStartOfDebounce = null;
                    bool raiseEvent = false;
                    lock (m_debounceLock)
                    {
                        // Ensure timer does not fire again.
                        m_oTimer.Change(Timeout.Infinite, Timeout.Infinite);

                        // The flag check makes a fire that arrives after the window has already
                        // closed do nothing.
                        if (m_debounceInProgress.Value)
                        {
                            m_debounceInProgress.Set(false);
                            stateAtStartOfDebounce = m_stateAtStartOfDebounce;
                            raiseEvent = true;
                        }
                    }

                    // The timeout event is raised outside m_debounceLock, so a handler that kicks
                    // again does not block on the same lock.
                    if (raiseEvent)
                    {
                        OnDebounceTimeout?.Invoke(stateAtStartOfDebounce);
                    }
                }
                catch
                {
                }
            }
        }

        private void VertXWrapper_OnTaskStarted(GatewayTask eTask)
        {
            // Both task restarts open the input debounce window. Only the Peripheral restart also
            // starts the tamper debounce.
            if (eTask == GatewayTask.Events || // Authorization task started. EEPROM address 0x0087 on HID EdgeEvo door panel became 0x8E00.
                eTask == GatewayTask.Peripheral) // RS-485 network Manager task started. EEPROM address 0x0087 on HID EdgeEvo door panel became 0x8E00.
            {
                m_oInputDebounceOnTaskRestart.Kick(m_eState);
            }

            if (eTask == GatewayTask.Peripheral) // RS-485 network Manager task started. EEPROM address 0x0087 on HID EdgeEvo door panel became 0x8E00.
            {
                m_oTamperDebounceOnTaskRestart.Kick();
            }
        }

        private void m_oTaskRestartDebouncer_OnDebounceTimeout(LantedorInputStates? eStateAtStart)
        {
            lock (SyncLock)
            {
                // If the state has changed, then broadcast.
                if (m_eState.HasValue)
                {
                    if (eStateAtStart.HasValue)
                    {
                        if (m_eState.Value != eStateAtStart.Value)
                        {
                            // The input state has changed while we were debouncing.
                            RaiseInputStateChanged(m_eState.Value, DateTime.UtcNow);
                        }
                    }
                    else // We didn't know our state during debounce
                    {
                        RaiseInputStateChanged(m_eState.Value, DateTime.UtcNow);
                    }
                }
            }
        }
    }
}
