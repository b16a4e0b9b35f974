using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EtwLog;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Microsoft.Win32;
using BoardType = Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.BoardType;
using AccessGroup = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation.JitInsertionData.AccessGroup;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    /// <summary>
    /// Base Class For TCP/UDP VertX API Child Classes
    /// </summary>
    public abstract class VertXApiBase : IMacAddressProvider
    {
        #region Constants

        /// <summary>
        /// The size of one credential record in bytes. Memory for N cards is N times 72, so for
        /// example 1000 cards take 72000 bytes.
        /// </summary>
        public const int BytesPerCredential = 72;
        public const ushort DefaultListeningPort = 4070;
        public static readonly Version MinimumFirmwareVersionForNewChangeOverCode = new Version("2.2.7.149");
        public static readonly Version MinimumFirmwareVersionForRemoteSyslog = new Version("3.3.1.1168");

        protected const int MAC_ADDRESS_LENGTH = 17;
        protected const string VertXRegistryKey = @"Software\Lantedor\Synergis 3.0\VertX";

        #endregion

        #region Fields

        /// <summary>
        /// Holds one slot per interface index, so it supports at most 32 interfaces, indexed 0 to
        /// 31.
        /// </summary>
        protected readonly System.Threading.ManualResetEvent[] m_interfaceResetEvents = new ManualResetEvent[32];
        protected readonly Dictionary<GatewayTask, ManualResetEvent> m_taskRestartedEvents = new Dictionary<GatewayTask, ManualResetEvent>();
        protected char[] m_cMacAddressShort;
        protected bool m_disposed;
        protected string m_fullMac;
        protected bool m_isConnected;
        protected char[] m_longMacAddress;
        protected int m_nInterfaceIDCache;
        protected int m_nMemoryTypeCache;
        protected string m_shortMacAddress;
        protected string m_strEEPROMCache;
        protected ushort m_usEEPROMCacheAddress;

        #endregion
        
        #region Properties

        /// <summary>
        /// Returns <see langword="true"/> if current V250 API object is connected to target.
        /// </summary>
        public bool IsConnected { get { return m_isConnected; } }

        /// <summary>
        /// Returns <see langword="true"/> if current V250 API object is disposed.
        /// </summary>
        public bool IsDisposed { get { return m_disposed; } }

        /// <summary>
        /// TCP/UDP UnitFullMAC We're talking to. This comes raw from the VertX.
        /// </summary>
        public string MacAddress
        {
            get
            {
                // The full MAC is built from m_longMacAddress once, on first access, and then
                // kept. While the long MAC is null or empty, this returns empty and nothing is
                // cached, so a later read can still pick it up.
                if (m_fullMac == null)
                {
                    if (m_longMacAddress != null && m_longMacAddress.Length > 0)
                    {
                        m_fullMac = new string(m_longMacAddress);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                return m_fullMac;
            }
        }
        
        /// <summary>
        /// Controller type
        /// </summary>
        public abstract BoardType ControllerType { get; }
        
        /// <summary>
        /// Device Extension specific descriptor
        /// </summary>
        public abstract Descriptor DeviceExtensionDescriptor { get; }
        
        /// <summary>
        /// State Machine to execute hio operation mode transitions
        /// </summary>
        public abstract HiOOperationModeTransitionStateMachine HiOOperationModeStateMachine { get; }
        
        /// <summary>
        /// Proxy unit name.
        /// </summary>
        public abstract string ProxyUnitName { get; }

        /// <summary>
        /// ShortMac
        /// </summary>
        public abstract string ShortMacAddress { get; }

        /// <summary>
        /// Short Mac Address used for logging
        /// </summary>
        public abstract string ShortMacForLogging { get; }

        /// <summary>
        /// Proxy used to communicate with the VertX Platform (Extension Web Service).
        /// </summary>
        protected abstract IDatastoreProxy Proxy { get; }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Inserts a card record at the end of EEPROM and ADMT. This command will execute PRE-INDEX, INSERT
        /// and RELOAD-DB
        /// </summary>
        /// <param name="cardNumber">CARD NUMBER</param>
        /// <param name="active">Activate Credential</param>
        /// <param name="extendedGrantTime">Extended Grant Time Flag</param>
        /// <param name="antipassbackExemption">Antipassback Exemption Flag</param>
        /// <param name="accessGroup">Access Groups</param>
        /// <param name="uniqueId">cardrecord uniqueid in the datastore.</param>
        public abstract int AddCard(string cardNumber, bool active, bool extendedGrantTime, bool antipassbackExemption, AccessGroup accessGroup, uint uniqueId);

        public abstract bool BuildInterfaces(GatewayInfo oGatewayInfo, out DiscoverInterfaces interfaces, out VertXError error);

        /// <summary>
        /// Disposes all resources held by current task manager object.
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Downloads System Code to V250 Sub-Controller
        /// </summary>
        /// <param name="fProgram">Whether to program code Permanently to Flash</param>
        public abstract int DownloadInterfaceCode(int nInterface, bool fProgram);

        /// <summary>
        /// Dumps Card Record from ADMT
        /// </summary>
        public abstract string DumpCardRecord(string cardNumber);

        /// <summary>
        /// Execute Change Over Database for the given number of times in the current Database buffer.
        /// </summary>
        /// <param name="count">Number of COLD_BOOT to execute</param>
        /// <param name="keepAlive">Action delegate for expressing connection time-left</param>
        public abstract int ExecuteChangeOverDb(int count, Action<TimeSpan> keepAlive);

        /// <summary>
        /// Updates the firmware, called prior to build interfaces
        /// </summary>
        public abstract int FirmwareUpdate(FirmwareUpgradeCommand option);

        /// <summary>
        /// Gets the HID Operation mode
        /// </summary>
        public abstract bool GetHiOOperationMode(out HiOOperationMode mode);

        /// <summary>
        /// Gets the Local A2D Limits
        /// </summary>
        public abstract int GetLocalA2DLimits(V1000LocalA2DAddress eLocalA2DAddress, out byte bHRUL, out byte bHRLL, out byte bLRUL, out byte bLRLL);

        /// <summary>
        /// Get Local Debounce
        /// </summary>
        public abstract int GetLocalDebounce(V1000LocalA2DAddress eLocalA2DAddress, out byte bIterations);
        
        /// <summary>
        /// Gets the VertX devices time.
        /// </summary>
        /// <returns>Time.</returns>
        public abstract DateTime GetTime();

        /// <summary>
        /// AdmtWizard calls it the Deviceinterface mac.
        /// </summary>
        public abstract bool QueryExistingInterfaces(GatewayInfo oGatewayInfo, out DiscoverInterfaces interfaces, out VertXError error);

        /// <summary>
        /// Queries Gateway Board
        /// </summary>
        /// <param name="gwInfo">Gateway Board Info</param>
        public abstract bool QueryGatewayInformation(out GatewayInfo gwInfo);

        /// <summary>
        /// Queries Input Status
        /// </summary>
        public abstract InputStatusResponse QueryInputStatus(int nBoard);

        /// <summary>
        /// Queries EEPROM or RAM from Subcontroller
        /// </summary>
        public abstract string QueryInterfaceMemory(int nTarget, MemoryType eType, ushort usAddress, int nNBytes);

        public abstract int ResetOneCardholderStatus(uint nCardId);

        public abstract RestartTaskResult RestartTask(GatewayTask gatewayTask, out int errorCode);

        /// <summary>
        /// Sets the HID Operation Mode
        /// </summary>
        public abstract int SetHiOOperationMode(HiOOperationMode mode);

        /// <summary>
        /// Sets the Local A2D Limits
        /// </summary>
        public abstract int SetLocalA2DLimits(V1000LocalA2DAddress eLocalA2DAddress, byte bHRUL, byte bHRLL, byte bLRUL, byte bLRLL);

        /// <summary>
        /// Set Local Debounce
        /// </summary>
        public abstract int SetLocalLocalDebounce(V1000LocalA2DAddress eLocalA2DAddress, byte bIterations);

        /// <summary>
        /// Updates Credential Information using two V250 Formatted Commands (POST and COLD_BOOT).
        /// Warning: This method will automatically disconnect the target VertX Controller.
        /// </summary>
        /// <param name="cardNumber">Card Number</param>
        /// <param name="activate">Activate Card</param>
        /// <param name="extendedGrantTime">Extended Grant Time</param>
        /// <param name="antipassbackExemption">Antipassback Exemption</param>
        /// <param name="accessGroups">Cardholder Access Groups</param>
        public abstract int UpdateCredentialInfo(string cardNumber, bool activate, bool extendedGrantTime, bool antipassbackExemption, AccessGroup accessGroups);
        
        /// <summary>
        /// Write EEPROM Data
        /// </summary>
        /// <param name="lastWrite">Indicates whether to reset system after EEPROM updateding -- should only be when all EEPROM are finished.</param>
        public abstract int WriteEEPROMData(int nTarget, ushort nAddress, ushort nValue, bool lastWrite);

        /// <summary>
        /// Write EEPROM Data
        /// </summary>
        public abstract int WriteEEPROMData(int nTarget, ushort nAddress, byte nValue, bool lastWrite);

        #endregion

        #region Statics

        /// <summary>
        /// Each entry gives, for one input, the bit positions of its state and trouble flags, plus
        /// an optional door-forced flag, in the input status data. Array order is the input order
        /// for that model.
        /// </summary>
        internal static readonly InputStatusBits[] EdgeReaderInputs =
        {
            new InputStatusBits(8, 9),
            new InputStatusBits(12, 13, 25),
            new InputStatusBits(20, 21),
            new InputStatusBits(22, 23),
            new InputStatusBits(18, 19)
        };

        internal static readonly OutputFunctionCodeBits[] EdgeReaderOutputs =
        {
            new OutputFunctionCodeBits(0),
            new OutputFunctionCodeBits(1)
        };

        /// <summary>
        /// Same bit pairs as EdgeReaderInputs but in reverse order, so the index-to-input mapping
        /// differs between the two arrays.
        /// </summary>
        internal static readonly InputStatusBits[] EDMInputsG1 =
        {
            new InputStatusBits(22, 23),
            new InputStatusBits(20, 21),
            new InputStatusBits(18, 19),
            new InputStatusBits(12, 13, 25),
            new InputStatusBits(8, 9)
        };

        internal static readonly InputStatusBits[] EDMInputsG2 =
        {
            new InputStatusBits(16, 17),
            new InputStatusBits(18, 19),
            new InputStatusBits(20, 21),
            new InputStatusBits(22, 23)
        };

        internal static readonly InputStatusBits[] EIMInputsG1 =
        {
            new InputStatusBits(16, 17),
            new InputStatusBits(18, 19),
            new InputStatusBits(20, 21),
            new InputStatusBits(22, 23)
        };

        internal static readonly InputStatusBits[] EIMInputsG2 =
        {
            new InputStatusBits(16, 17),
            new InputStatusBits(18, 19),
            new InputStatusBits(20, 21),
            new InputStatusBits(22, 23)
        };

        internal static readonly OutputFunctionCodeBits[] EDMOutputsG1 =
        {
            new OutputFunctionCodeBits(0),
            new OutputFunctionCodeBits(1)
        };

        internal static readonly OutputFunctionCodeBits[] EDMOutputsG2 =
        {
            new OutputFunctionCodeBits(0),
            new OutputFunctionCodeBits(1)
        };

        internal static readonly OutputFunctionCodeBits[] ELMOutputsG1 =
        {
            new OutputFunctionCodeBits(0)
        };

        internal static readonly OutputFunctionCodeBits[] ELMOutputsG2 =
        {
            new OutputFunctionCodeBits(0)
        };

        internal static readonly InputStatusBits[] V1000Inputs =
        {
            new InputStatusBits(0, 1),
            new InputStatusBits(2, 3),
            new InputStatusBits(10, 11),
            new InputStatusBits(12, 13),
            new InputStatusBits(8, 9)
        };

        internal static readonly OutputFunctionCodeBits[] V1000Outputs =
        {
            new OutputFunctionCodeBits(0),
            new OutputFunctionCodeBits(1)
        };

        internal static readonly InputStatusBits[] V100Inputs =
        {
            new InputStatusBits(8, 9),
            new InputStatusBits(10, 11),
            new InputStatusBits(12, 13, 25),
            new InputStatusBits(14, 15, 27),
            new InputStatusBits(20, 21),
            new InputStatusBits(22, 23),
            new InputStatusBits(18, 19)
        };

        /// <summary>
        /// Bits 16 and 17 come after 0 and 1, so output indexes 2 and 3 do not equal their function
        /// code bit numbers.
        /// </summary>
        internal static readonly OutputFunctionCodeBits[] V100Outputs =
        {
            new OutputFunctionCodeBits(0),
            new OutputFunctionCodeBits(1),
            new OutputFunctionCodeBits(16),
            new OutputFunctionCodeBits(17)
        };

        internal static readonly ReaderDevice[] V100Readers =
        {
            new ReaderDevice(0),
            new ReaderDevice(1)
        };

        internal static readonly InputStatusBits[] V2000Inputs =
        {
            new InputStatusBits(8, 9),
            new InputStatusBits(10, 11),
            new InputStatusBits(12, 13, 25),
            new InputStatusBits(14, 15, 27),
            new InputStatusBits(20, 21),
            new InputStatusBits(22, 23),
            new InputStatusBits(18, 19)
        };

        internal static readonly OutputFunctionCodeBits[] V2000Outputs =
        {
            new OutputFunctionCodeBits(0),
            new OutputFunctionCodeBits(1),
            new OutputFunctionCodeBits(16),
            new OutputFunctionCodeBits(17)
        };

        internal static readonly ReaderDevice[] V2000Readers =
        {
            new ReaderDevice(0),
            new ReaderDevice(1)
        };

        /// <summary>
        /// Unlike the other tables, the pairs after the first three run on contiguously, from bit
        /// 16 to bit 47. The status data therefore has to hold at least 48 bits for this model.
        /// </summary>
        internal static readonly InputStatusBits[] V200Inputs =
        {
            new InputStatusBits(12, 13),
            new InputStatusBits(14, 15),
            new InputStatusBits(10, 11),
            new InputStatusBits(16, 17),
            new InputStatusBits(18, 19),
            new InputStatusBits(20, 21),
            new InputStatusBits(22, 23),
            new InputStatusBits(24, 25),
            new InputStatusBits(26, 27),
            new InputStatusBits(28, 29),
            new InputStatusBits(30, 31),
            new InputStatusBits(32, 33),
            new InputStatusBits(34, 35),
            new InputStatusBits(36, 37),
            new InputStatusBits(38, 39),
            new InputStatusBits(40, 41),
            new InputStatusBits(42, 43),
            new InputStatusBits(44, 45),
            new InputStatusBits(46, 47)
        };

        internal static readonly OutputFunctionCodeBits[] V200Outputs =
        {
            new OutputFunctionCodeBits(0),
            new OutputFunctionCodeBits(1)
        };

        internal static readonly InputStatusBits[] V300Inputs =
        {
            new InputStatusBits(0, 1),
            new InputStatusBits(4, 5),
            new InputStatusBits(12, 13),
            new InputStatusBits(14, 15),
            new InputStatusBits(10, 11)
        };

        internal static readonly OutputFunctionCodeBits[] V300Outputs =
        {
            new OutputFunctionCodeBits(0),
            new OutputFunctionCodeBits(1),
            new OutputFunctionCodeBits(2),
            new OutputFunctionCodeBits(3),
            new OutputFunctionCodeBits(4),
            new OutputFunctionCodeBits(5),
            new OutputFunctionCodeBits(6),
            new OutputFunctionCodeBits(7),
            new OutputFunctionCodeBits(8),
            new OutputFunctionCodeBits(9),
            new OutputFunctionCodeBits(10),
            new OutputFunctionCodeBits(11)
        };

        internal static readonly ReaderDevice[] VEdgeReaderReaders =
        {
            new ReaderDevice(0)
        };

        /// <summary>
        /// Determine based on the firmware and the overriding registry key whether to 
        /// use the old change-over DB commands or use Pre-Index+ECU+Reload
        /// </summary>
        public static bool UseNewChangeDbCommands(Version currentFirmwareVersion)
        {
            bool useNewChangeDbCommands = false;
            if (currentFirmwareVersion >= MinimumFirmwareVersionForNewChangeOverCode)
            {
                useNewChangeDbCommands = VertXConfiguration.Config.UsePreIndexAndReloadDbCommands;
            }
            return useNewChangeDbCommands;
        }

        /// <summary>
        /// Unregister a wait on the response of a command
        /// </summary>
        /// <param name="cookie"></param>
        protected static void AbandonWaitOnResponse(int cookie)
        {
            VertXCommandMessageManager.RemovePendingMessage(cookie);
        }

        #endregion

        #region V100InputStatusBit private sub-class

        internal class InputStatusBits
        {
            #region Fields

            protected readonly int m_nDoorForcedStatusBit;
            protected readonly int m_nStateBit;
            protected readonly int m_nTroubleBit;

            #endregion

            #region Public Properties

            public int DoorForcedBit { get { return m_nDoorForcedStatusBit; } }

            public int StateBit
            {
                get { return m_nStateBit; }
            }

            public int TroubleBit
            {
                get { return m_nTroubleBit; }
            }

            #endregion

            #region Construction

            /// <remarks>Use this constructor when the input doesn't support a non-electrical DOF because it overrides the input trouble bit</remarks>
            public InputStatusBits(int nStateBit, int nTroubleBit)
            {
                m_nStateBit = nStateBit;
                m_nTroubleBit = nTroubleBit;
                // -1 marks an input that has no door-forced bit. Code that reads DoorForcedBit
                // must check for it before using it as a bit index.
                m_nDoorForcedStatusBit = -1;
            }

            /// <remarks>Use this constructor when the input supports a non-electrical DOF</remarks>
            public InputStatusBits(int nStateBit, int nTroubleBit, int nDoorForcedStatusBit)
            {
                m_nStateBit = nStateBit;
                m_nTroubleBit = nTroubleBit;
                m_nDoorForcedStatusBit = nDoorForcedStatusBit;
            }
            #endregion
        }

        #endregion

        #region V100OutputAndRelayFunctionCodeBits private sub-class

        internal class OutputFunctionCodeBits
        {
            #region Public Properties

            public int FunctionCodeBit
            {
                get; set;
            }

            #endregion

            #region Construction

            public OutputFunctionCodeBits(int nFunctionCodeBit)
            {
                FunctionCodeBit = nFunctionCodeBit;
            }

            #endregion
        }


        #endregion

        #region ReaderDevice private sub-class

        internal class ReaderDevice
        {
            #region Public Properties

            public int ReaderPos { get; set; }

            #endregion

            #region Construction

            public ReaderDevice(int nReaderPos)
            {
                ReaderPos = nReaderPos;
            }

            #endregion
        }

        #endregion

        #region RestartTaskResult enum

        public enum RestartTaskResult
        {
            None,
            Succeeded,
            CommandError,
            RestartEventTimeout,
            NotSupported,
            ManualResetEventForTaskRestartWasDisposed,
            // The name the legacy driver's task manager compares with; no file gives its value.
            Accepted,
            // The name the secure driver's task manager compares with; no file gives its value.
            Restarted,
        }

        #endregion

        public struct VertXError
        {
            public VertXManualEnrollmentErrors ErrorCode;
            public string ErrorMessage;
            public bool Success;
        }
    }

    /// <summary>
    /// Command Message Manager class.
    /// </summary>
    public class VertXCommandMessageManager
    {
        /// <summary>
        /// Inner class to generate unique message cookies.
        /// </summary>
        public class SimpleUniqueCookieGenerator : IUniqueCookieGenerator
        {
            #region Fields

            private static int s_lastCookieIdentifierUsed = 0;

            #endregion

            #region Public Methods

            /// <summary>
            /// Gets the next unique message cookie based on an internal counter.
            /// </summary>
            /// <returns>New cookie.</returns>
            public int GetNextUniqueCookie()
            {
                // Wraps the counter back to 0 once it reaches Int32.MaxValue, so the following
                // increment yields 1 rather than overflowing to a negative value. Cookies
                // therefore stay in 1..Int32.MaxValue, which the VertXCommandMessage constructor
                // requires. Example: at 2147483647 this resets to 0 and the call returns 1.
                Interlocked.CompareExchange(ref s_lastCookieIdentifierUsed, 0, Int32.MaxValue);
                // The compare-and-reset and the increment are two separate atomic steps, not one.
                // Two threads can both pass the reset check, so the "cookies are unique" rule
                // rests on the wraparound being rare. Duplicates are caught by TryAdd in
                // CreateNewMessage.
                return Interlocked.Increment(ref s_lastCookieIdentifierUsed);
            }

            /// <summary>
            /// Sets the current cookie value. Warning: This method is dirty! It is currently used by legacy APIs. 
            /// We use this method to interrupt (if is not started yet) or abort (if already started) the current
            /// operation. This will cause the current command to fail or abort without having to wait for a timeout.
            /// Use it only when you really need to break operations.
            /// </summary>
            /// <param name="currentValue"></param>
            public void SetCurrentCookieValue(int currentValue) // A method to break operations (if not started yet) or abort (if already started).
            {
                // The counter is static, so this moves the cookie sequence for every generator
                // instance and every unit. If the value set here is negative or zero, the next
                // cookie can be below 1 and the VertXCommandMessage constructor will throw.
                Interlocked.Exchange(ref s_lastCookieIdentifierUsed, currentValue);
            }

            #endregion
        }


        /// <summary>
        /// Inner class to handle VertX command messages.
        /// </summary>
        public class VertXCommandMessage : IDisposable
        {
            #region Public Properties

            /// <summary>
            /// Gets or Sets the CookieGenerator instance to use.
            /// </summary>
            public static IUniqueCookieGenerator CookieGenerator { get; set; }

            /// <summary>
            /// Gets the command message cookie.
            /// </summary>
            public int Cookie { get; private set; }

            /// <summary>
            /// Gets or Sets whether thecurrent response is valid or not.
            /// </summary>
            public bool IsResponseReceivedValid { get; private set; }

            /// <summary>
            /// Gets the current message response.
            /// </summary>
            public VertXResponse Response { get; private set; }

            /// <summary>
            /// Gets the full MAC address of the unit the message is sent to.
            /// </summary>
            public string UnitFullMAC { get; private set; }

            /// <summary>
            /// Gets whether the command message is disposed or not.
            /// </summary>
            public bool IsDisposed { get; private set; }

            /// <summary>
            /// Gets or Sets the message received ManualResetEvent.
            /// </summary>
            public ManualResetEvent MessageReceivedEvent { get; set; }

            #endregion

            #region Construction

            /// <summary>
            /// Any generator can replace this default through CookieGenerator. The property is
            /// static, so a replacement affects every message.
            /// </summary>
            static VertXCommandMessage()
            {
                // Set the default Cookie generator impl.
                CookieGenerator = new SimpleUniqueCookieGenerator();
            }

            /// <summary>
            /// Initializes a new instance.
            /// </summary>
            /// <param name="cookie">Cookie.</param>
            /// <param name="unitFullMAC">Full MAC of the unit to which the message is sent.</param>
            public VertXCommandMessage(int cookie, string unitFullMAC)
            {
                // Cookies start at 1, so 0 and negative values are refused. This matches the range
                // the default generator produces.
                if (cookie < 1)
                    throw new ArgumentOutOfRangeException("cookie");
                if (string.IsNullOrEmpty(unitFullMAC))
                    throw new ArgumentNullException("unitFullMAC");
                Cookie = cookie;
                MessageReceivedEvent = new ManualResetEvent(false);
                UnitFullMAC = unitFullMAC;
            }

            #endregion
            
            #region Public Methods

            /// <summary>
            /// Disposes the current VertXCommandMessage object.
            /// </summary>
            public void Dispose()
            {
                Close();
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Creates a new VertXCommandMessage instance assigned with a new unique cookie.
            /// </summary>
            /// <param name="unitFullMAC">Full MAC of the unit to which the message is sent.</param>
            public static VertXCommandMessage CreateNewVertXCommandMessage(string unitFullMAC)
            {
                return new VertXCommandMessage(CookieGenerator.GetNextUniqueCookie(), unitFullMAC);
            }

            /// <summary>
            /// Sets the current message response.
            /// </summary>
            /// <param name="response">Message response instance.</param>
            public void SetResponse(VertXResponse response)
            {
                // After removal or dispose the response is rejected instead of being stored on a
                // dead message.
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(
                        string.Format("Cannot set response for message with cookie {0} because it was disposed.",
                                      Cookie));
                }
                Response = response;
                // The flag is set before the event is signalled, so a waiter woken by Set always
                // sees the response as valid.
                IsResponseReceivedValid = true;
                MessageReceivedEvent.Set();
            }

            /// <summary>
            /// Waits until the message response is received or timeout has expired.
            /// If a valid response is received before the timeout has expired, true is returned.
            /// In all other cases (failed to receive response in time), false is returned.
            /// </summary>
            /// <param name="timeout">Timeout.</param>
            /// <returns>True if a valid response was received before timeout expired or false otherwise.</returns>
            public bool WaitForEvent(TimeSpan timeout)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(
                        string.Format("Cannot wait for event for cookie {0} because it was disposed.", Cookie));
                }

                // The second argument exits the synchronization context before waiting. The result
                // is true only if the event was set within the timeout. It is also true when Close
                // set the event on dispose, so the caller should also check
                // IsResponseReceivedValid.
                return MessageReceivedEvent.WaitOne(timeout, true);
            }

            #endregion

            #region Private Methods

            private void Close()
            {
                if (IsDisposed)
                    return;
                ManualResetEvent mre = MessageReceivedEvent;
                // The property is cleared first so that later code cannot reach a closed handle
                // through MessageReceivedEvent.
                MessageReceivedEvent = null;
                if (mre != null)
                {
                    // Sets the event before closing it so that any thread still blocked in
                    // WaitForEvent is released instead of waiting out its timeout.
                    mre.Set();
                    mre.Close();
                }
                IsDisposed = true;
            }

            #endregion
        }

        #region Static Fields

        private static readonly ConcurrentDictionary<int, VertXCommandMessage> s_pendingMessages =
            new ConcurrentDictionary<int, VertXCommandMessage>();

        #endregion

        #region Private Methods

        private static IEnumerable<VertXCommandMessage> GetPendingMessages()
        {
            // Takes a snapshot copy so callers can remove entries while they iterate.
            return s_pendingMessages.Values.ToArray();
        }

        /// <summary>
        /// Gets all pending message sent to the unit with the specified unit full MAC address.
        /// </summary>
        /// <param name="unitFullMAC">Unit full MAC address.</param>
        /// <returns>Pending messages.</returns>
        public static VertXCommandMessage[] GetPendingMessages(string unitFullMAC)
        {
            // MAC addresses are compared ignoring case, so the same unit matches whichever case it
            // was registered with.
            return GetPendingMessages().Where(msg => String.Compare(msg.UnitFullMAC, unitFullMAC, StringComparison.OrdinalIgnoreCase) == 0).ToArray();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new command message for the specified unit full MAC.
        /// </summary>
        /// <param name="unitFullMAC">Unit full MAC.</param>
        /// <returns>Command message cookie.</returns>
        public static int CreateNewMessage(string unitFullMAC)
        {
            if (string.IsNullOrEmpty(unitFullMAC))
            {
                throw new ArgumentNullException("unitFullMAC");
            }

            VertXCommandMessage vertXCommandMessage = VertXCommandMessage.CreateNewVertXCommandMessage(unitFullMAC);
            int cookie = vertXCommandMessage.Cookie;
            // The cookie space wraps, so a cookie can collide with a message still waiting under
            // the same number. On a collision, both the old entry and the new message are thrown
            // away and an exception is raised, so no two callers end up waiting on one cookie.
            if (!s_pendingMessages.TryAdd(cookie, vertXCommandMessage))
            {
                VertXCommandMessage oldMessage;
                // oldMessage is read before the entry is removed, only so the exception text can
                // name its unit. RemovePendingMessage disposes it, but UnitFullMAC can still be
                // read after that.
                if (s_pendingMessages.TryGetValue(cookie, out oldMessage))
                    RemovePendingMessage(cookie);
                // The new message was never added to the dictionary, so its event handle has to be
                // released here or it would leak.
                vertXCommandMessage.Dispose();
                throw new ApplicationException(string.Format(
                    "Duplicated message with cookie {0} for unit '{1}' was found and was removed from pending messages.",
                    cookie, oldMessage == null ? string.Empty : oldMessage.UnitFullMAC));
            }

            return cookie;
        }

        /// <summary>
        /// Removes all pending messages for the specified unit.
        /// </summary>
        /// <param name="unitFullMAC">Unit full MAC address.</param>
        public static void RemoveAllPendingMessagesFromUnit(string unitFullMAC)
        {
            // This iterates over a snapshot array, so removing entries inside the loop does not
            // change the sequence being walked.
            foreach (VertXCommandMessage cmdMessage in GetPendingMessages(unitFullMAC))
                RemovePendingMessage(cmdMessage.Cookie);
        }

        /// <summary>
        /// Removes all pending messages for all units.
        /// </summary>
        public static void RemoveAllPendingMessages()
        {
            // This enumerates the ConcurrentDictionary directly. That is allowed to run while
            // entries are removed, but messages added during the loop may or may not be removed.
            foreach (KeyValuePair<int, VertXCommandMessage> vertXCommandMessage in
                s_pendingMessages.Where(vertXCommandMessage => vertXCommandMessage.Value != null))
                RemovePendingMessage(vertXCommandMessage.Key);
        }

        /// <summary>
        /// Removes the pending message with the specified cookie.
        /// </summary>
        /// <param name="cookie">Pending message cookie to remove.</param>
        /// <returns>Received response if there was one or NULL otherwise.</returns>
        public static VertXResponse RemovePendingMessage(int cookie)
        {
            VertXCommandMessage message;
            VertXResponse vertXResponse = null;
            // TryRemove ensures only one caller gets the message and disposes it, even when a
            // timeout cleanup and a normal removal run at the same time.
            if (s_pendingMessages.TryRemove(cookie, out message))
            {
                // The response is read before Dispose. A null return means either the cookie was
                // unknown or the reply never arrived, and the two cases are not told apart.
                vertXResponse = message.IsResponseReceivedValid ? message.Response : null;
                message.Dispose();
            }

            return vertXResponse;
        }

        /// <summary>
        /// Sets the current pending message in cookies list to the VertXResponse received.
        /// </summary>
        /// <param name="cookie">Pending message cookie to remove.</param>
        /// <param name="vertXResponse">The VertXResponse message to be set.</param>
        /// <returns>True if there was a pending message to receive the response, or false otherwise.</returns>
        public static bool SetMessageResponse(int cookie, VertXResponse vertXResponse)
        {
            VertXCommandMessage message;
            // A reply for a cookie that was already removed, for example after a timeout, is
            // dropped and false is returned. A message can still be disposed between TryGetValue
            // and SetResponse, and SetResponse then throws ObjectDisposedException.
            if (s_pendingMessages.TryGetValue(cookie, out message))
            {
                message.SetResponse(vertXResponse);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Waits for a message response specified by the message cookie or until the specified timeout has expired.
        /// </summary>
        /// <param name="cookie">Message cookie.</param>
        /// <param name="timeout">Timeout to wait.</param>
        /// <returns>True if response was received before timeout expired or false otherwise.</returns>
        public static bool WaitForMessageResponse(int cookie, TimeSpan timeout)
        {
            VertXCommandMessage message;
            // An unknown or already-removed cookie returns false at once without waiting. The
            // message stays registered after the wait, so the caller must still call
            // RemovePendingMessage or AbandonWaitOnResponse to free it.
            return s_pendingMessages.TryGetValue(cookie, out message) && message.WaitForEvent(timeout);
        }

        #endregion
    }

    public class ErrorDescriptionAttribute : Attribute
    {
        /// <summary>
        /// Gets the error description.
        /// </summary>
        public string ErrorDescription { get; private set; }

        public ErrorDescriptionAttribute(string errorDescription)
        {
            ErrorDescription = errorDescription;
        }
    }

    /// <summary>
    /// VertX Exception class.
    /// </summary>
    public class VertXException : Exception
    {
        /// <summary>
        /// Gets the error code related to the exception.
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="errorCode">Error Code.</param>
        public VertXException(int errorCode)
        {
            ErrorCode = errorCode;
        }
    }
}
