/*
 * Drives one access unit over a connection manager shared by all units. Init registers the wrapper
 * in a process-wide table keyed by its full MAC address, starts the single alarm thread and sends
 * the connect request under a cookie. Every command then goes through Call, which takes a fresh
 * cookie from VertXCommandMessageManager, sends, and blocks until OnResponseReceived stores the
 * matching answer or the timeout passes. The connect answer is told apart from command answers by
 * m_connectCookie and raises Connected or ConnectionError. A lost unit raises Disconnected, and
 * alarms reach AlarmRaised through the pump thread. Dispose undoes the subscriptions and the table
 * entry, after which every Call returns null.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;
using Lantedor.AccessControl.Extensions.HID.VertX.Interop;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Descriptor = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;
using AccessGroup = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation.JitInsertionData.AccessGroup;

namespace Lantedor.Sentinel.DeviceExtension.VertX.Api
{
    /// <summary>
    /// The legacy driver's API of one unit: each command goes through <see cref="VertXApi"/> to the unit's
    /// connection (VertXConnectionManager), under a cookie that the answer carries back; the caller waits for
    /// that answer. Connection results, lost units and the unit's alarms come back as events.
    /// </summary>
    public class VertXApiWrapper : VertXApiBase, IDisposable
    {
        /// <summary>
        /// Process-wide map from the MAC address given to Init to its wrapper, read by the alarm
        /// thread to route each alarm. Keys ignore case, so the upper-cased address Dispose removes
        /// still matches the one Init stored. Its instance also serves as the lock that guards
        /// starting the alarm thread.
        /// </summary>
        private static readonly ConcurrentDictionary<string, VertXApiWrapper> s_byFullMac =
            new ConcurrentDictionary<string, VertXApiWrapper>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The single alarm thread for all wrappers; null until the first Init, and never replaced
        /// afterwards, since its loop has no exit.
        /// </summary>
        private static Thread s_alarmPump;

        private readonly Extension m_extension;
        private readonly HiOOperationModeTransitionStateMachine m_hioStateMachine;
        /// <summary>
        /// Cookie of the outstanding connect request; 0 means none, which OnResponseReceived checks
        /// so that no later answer is taken for the connect answer once it has been handled.
        /// </summary>
        private int m_connectCookie;
        /// <summary>
        /// Stays Undefined until QueryGatewayInformation parses a gateway answer.
        /// </summary>
        private BoardType m_controllerType = BoardType.Undefined;
        /// <summary>
        /// Initialisation callback given to Init, which calls it once with (true, 0, null) just
        /// before the connect request goes out.
        /// </summary>
        private VoidDelegate<bool, int, string[]> m_onInitializing;

        public event VoidDelegate<VertXApiWrapper> Connected;
        public event VoidDelegate<VertXApiWrapper> Disconnected;
        public event VoidDelegate<VertXApiWrapper, VertXManualEnrollmentErrors> ConnectionError;
        public event VoidDelegate<VertXApiWrapper, string> AlarmRaised;

        public VertXApiWrapper(Extension extension)
        {
            m_extension = extension;
            m_hioStateMachine = new HiOOperationModeTransitionStateMachine(this, EtwLog.LogManager.NullLogger);
            // Both handlers are on the one connection manager shared by every wrapper, so each
            // wrapper sees every answer and every lost unit and filters them by cookie or MAC
            // address; Dispose removes the handlers again.
            VertXConnectionManager.Instance.ResponseReceived += OnResponseReceived;
            VertXConnectionManager.Instance.UnitLost += OnUnitLost;
        }

        public override BoardType ControllerType => m_controllerType;

        public override Descriptor DeviceExtensionDescriptor => m_extension.CurrentDescriptor;

        public override HiOOperationModeTransitionStateMachine HiOOperationModeStateMachine => m_hioStateMachine;

        public override string ProxyUnitName => m_extension.CurrentDescriptor?.Nickname;

        /// <summary>
        /// Empty rather than null before Init has run.
        /// </summary>
        public override string ShortMacAddress => m_shortMacAddress ?? string.Empty;

        public override string ShortMacForLogging => "[" + ShortMacAddress + "]";

        protected override IDatastoreProxy Proxy => m_extension.Proxy;

        /// <summary>
        /// Read from the configuration on every use, so a changed timeout applies to the next
        /// command.
        /// </summary>
        private static TimeSpan Timeout => VertXConfiguration.Config.ResponseTimeout;

        /// <summary>Whether the unit's firmware can send its log to a remote syslog server.</summary>
        public static bool IsRemoteSyslogSupported(Version firmwareVersion)
            => firmwareVersion != null && firmwareVersion >= MinimumFirmwareVersionForRemoteSyslog;

        #region Connection

        /// <summary>Connects to the unit of the given MAC address at the end point; Connected or ConnectionError tells the outcome.</summary>
        public void Init(string physicalAddress, IPEndPoint endPoint, VoidDelegate<bool, int, string[]> onInitializing, string sharedSeed)
        {
            m_onInitializing = onInitializing;
            // The long address is kept upper-cased; Dispose rebuilds the table key from it.
            m_longMacAddress = physicalAddress.ToUpperInvariant().ToCharArray();
            m_fullMac = null;
            // The short form is everything after the first nine characters, so "AA:BB:CC:DD:EE:FF"
            // gives "DD:EE:FF"; a string of nine characters or fewer is used whole.
            m_shortMacAddress = physicalAddress.Length > 9 ? physicalAddress.Substring(9).ToUpperInvariant() : physicalAddress.ToUpperInvariant();
            m_cMacAddressShort = m_shortMacAddress.ToCharArray();
            // Registered before the alarm thread starts, so its alarms for this unit can be
            // routed; a second Init with the same address replaces the earlier wrapper in the
            // table.
            s_byFullMac[physicalAddress] = this;
            StartAlarmPump();

            // The cookie is taken before the request is sent, so it is already set when the answer
            // comes back.
            m_connectCookie = VertXCommandMessageManager.CreateNewMessage(physicalAddress);
            onInitializing?.Invoke(true, 0, null);
            VertXApi.AsyncContactController(m_connectCookie, endPoint.Address, endPoint.Port, sharedSeed);
        }

        /// <summary>Closes the connection to the unit.</summary>
        public void Terminate()
        {
            // Before Init there is no short address to name the connection, so only the flag is
            // cleared.
            if (m_cMacAddressShort != null)
            {
                VertXApi.TerminateConnection(m_cMacAddressShort);
            }
            m_isConnected = false;
        }

        private void OnResponseReceived(ResponseMessage message)
        {
            // The connect answer: the cookie is cleared first so this branch runs once per Init,
            // and the pending message is removed since no Call waits on it.
            if (message.Cookie == m_connectCookie && m_connectCookie != 0)
            {
                m_connectCookie = 0;
                VertXCommandMessageManager.RemovePendingMessage(message.Cookie);
                string[] fields = message.Message.Split(';');
                // Only a second ';'-separated field equal to "0012" counts as connected; a shorter
                // answer or any other value is reported as the unit not being visible.
                if (fields.Length > 1 && fields[1] == "0012")
                {
                    m_isConnected = true;
                    // The extension's initialisation waits on answers: it runs off the connection's thread, which starts
                    // reading and sending only once this returns.
                    System.Threading.ThreadPool.QueueUserWorkItem(_ => Connected?.Invoke(this));
                }
                else
                {
                    m_isConnected = false;
                    ConnectionError?.Invoke(this, VertXManualEnrollmentErrors.ErrorUnitNotVisible);
                }
                return;
            }

            // Any other answer becomes a typed response, or a SimpleResponse carrying just the
            // code when Build returns null, and is handed to the message manager under its cookie,
            // where Call waits for it.
            VertXResponse response = VertXResponse.Build(message) ?? new SimpleResponse(message.Code);
            response.Cookie = message.Cookie;
            response.Timedout = message.Timedout;
            VertXCommandMessageManager.SetMessageResponse(message.Cookie, response);
        }

        private void OnUnitLost(object sender, Lantedor.EventArgs<string> e)
        {
            // The manager reports every lost unit to every wrapper; only this unit's MAC, compared
            // without case, and only while connected, raises Disconnected, so a repeated report of
            // the same loss does nothing.
            if (m_isConnected && string.Equals(e.Data, MacAddress, StringComparison.OrdinalIgnoreCase))
            {
                m_isConnected = false;
                // Pending commands of the unit are dropped before listeners hear of the loss.
                VertXCommandMessageManager.RemoveAllPendingMessagesFromUnit(MacAddress);
                Disconnected?.Invoke(this);
            }
        }

        /// <summary>One thread for the process hands each alarm of the connection manager to the wrapper of its unit.</summary>
        private static void StartAlarmPump()
        {
            // Locking the shared map makes the start-once check hold when several units initialise
            // at the same time.
            lock (s_byFullMac)
            {
                if (s_alarmPump != null)
                    return;
                // Background thread, so it does not keep the process alive; its loop has no exit
                // and runs until the process ends.
                s_alarmPump = new Thread(() =>
                {
                    while (true)
                    {
                        // When the queue is empty the thread sleeps for the configured interval
                        // rather than polling without pause.
                        string alarm = VertXApi.GetNextAlarm();
                        if (alarm == null)
                        {
                            Thread.Sleep(VertXConfiguration.Config.PollAlarmSleep);
                            continue;
                        }
                        string mac = AlarmMacAddress(alarm);
                        // Alarms with no MAC field, or for a unit with no registered wrapper, are
                        // dropped.
                        if (mac != null && s_byFullMac.TryGetValue(mac, out VertXApiWrapper wrapper))
                        {
                            wrapper.AlarmRaised?.Invoke(wrapper, alarm);
                        }
                    }
                }) { IsBackground = true, Name = "VertX alarms" };
                s_alarmPump.Start();
            }
        }

        /// <summary>The MAC address an alarm names (the field after its time stamp), or null.</summary>
        internal static string AlarmMacAddress(string alarm)
        {
            // Takes the first field anywhere in the alarm that is 17 characters long with five
            // colons, as in "AA:BB:CC:DD:EE:FF"; field position is not checked, and FirstOrDefault
            // gives null when no field matches.
            return alarm.Split(';').FirstOrDefault(f => f.Length == 17 && f.Count(c => c == ':') == 5);
        }

        #endregion

        #region Commands

        /// <summary>Sends a command under a new cookie and waits for its answer; null when none came in time.</summary>
        private VertXResponse Call(Func<int, int> send, TimeSpan timeout)
        {
            // A disposed wrapper, or one not yet given an address, sends nothing.
            if (m_disposed || string.IsNullOrEmpty(MacAddress))
                return null;
            int cookie = VertXCommandMessageManager.CreateNewMessage(MacAddress);
            // The send delegate gets the cookie and returns 0 when the request went out; on any
            // other value the wait is skipped and the call ends without an answer.
            if (send(cookie) == 0)
            {
                VertXCommandMessageManager.WaitForMessageResponse(cookie, timeout);
            }
            // Taking the message out gives its answer, if one came.
            return VertXCommandMessageManager.RemovePendingMessage(cookie);
        }

        /// <summary>
        /// The usual form, waiting for the configured response timeout.
        /// </summary>
        private VertXResponse Call(Func<int, int> send) => Call(send, Timeout);

        /// <summary>The result field of an answer (0 is success), -1 without an answer.</summary>
        internal static int ResultOf(VertXResponse response)
        {
            // No answer or a timed-out one gives -1, which callers treat as failure.
            if (response == null || response.Timedout)
                return -1;
            switch (response)
            {
                case SimpleResponse simple:
                    return simple.Result;
                case InputStatusResponse input:
                    return input.Result;
                case CardholderStatusResponse cardholder:
                    return cardholder.Result;
            }
            // For other response types a numeric first field is the result, so a raw message
            // "5;..." gives 5; otherwise a valid response counts as 0 and an invalid one as -1.
            string first = (response.RawMessage ?? string.Empty).Split(';')[0];
            return int.TryParse(first, out int result) ? result : (response.IsValid ? 0 : -1);
        }

        public int SendCommandToVertX(int cmdCode, string message, int expectedResponseCode)
            => ResultOf(Call(c => VertXApi.AsyncSendCommandToVertX(c, m_cMacAddressShort, cmdCode, message, expectedResponseCode)));

        public int SetCommandOutputFunction(int target, int functionCode, int state)
            => ResultOf(Call(c => VertXApi.AsyncCmdOutputFunction(c, m_cMacAddressShort, target, functionCode, state)));

        /// <summary>
        /// The given timeout is both passed to the unit and used for the wait; the answer is
        /// discarded.
        /// </summary>
        public void RequestPin(int interfaceId, int readerAddress, TimeSpan timeout)
            => Call(c => VertXApi.AsyncSendRequestPin(c, m_cMacAddressShort, interfaceId, readerAddress, timeout), timeout);

        public int SetLocalRelayTimer(int relayId, int periodInMs)
            => ResultOf(Call(c => VertXApi.AsyncSetLocalRelayTimer(c, m_cMacAddressShort, relayId, periodInMs)));

        public int SetLogicalInput(uint logicalInput, bool isSet)
            => ResultOf(Call(c => VertXApi.AsyncSetLogicalInput(c, m_cMacAddressShort, logicalInput, isSet)));

        /// <summary>Asks the unit to send the messages it holds again (its alarms come back as events).</summary>
        public int UploadCurrentMessages()
            => ResultOf(Call(c => VertXApi.AsyncUploadCurrentMsgs(c, m_cMacAddressShort)));

        /// <summary>
        /// Sets the unit's clock to the host's current UTC time.
        /// </summary>
        public int SetTime() => SetTime(DateTime.UtcNow);

        public int SetTime(DateTime utc)
            => ResultOf(Call(c => VertXApi.AsyncSetSystemTime(c, m_cMacAddressShort, utc, Timeout, false)));

        public int SetTimeZone()
            => ResultOf(Call(c => VertXApi.AsyncSetSystemTimeZone(c, m_cMacAddressShort, Timeout, false)));

        public ReadA2DResponse QueryA2D(int interfaceId, int target)
            => Call(c => VertXApi.AsyncReadA2D(c, m_cMacAddressShort, interfaceId, target)) as ReadA2DResponse;

        /// <summary>
        /// Null when no answer came; otherwise the response's own text form.
        /// </summary>
        public string GetCardholderStatus(uint uniqueId)
            => Call(c => VertXApi.AsyncGetCardholderStatus(c, m_cMacAddressShort, uniqueId))?.ToString();

        /// <summary>An interface board went on or off line: whoever waits for it is released.</summary>
        public void OnInterfaceStatusUpdated(int interfaceId, bool online)
        {
            // Only an online report releases a waiter; an offline report or an id outside the
            // events array is ignored, and a null slot means no one waits on that interface.
            if (online && interfaceId >= 0 && interfaceId < m_interfaceResetEvents.Length)
                m_interfaceResetEvents[interfaceId]?.Set();
        }

        /// <summary>A task of the unit started again: whoever waits for it is released.</summary>
        public void OnTaskRestarted(GatewayTask task)
        {
            // The dictionary is shared with whoever registers the events, hence the lock; a task
            // with no registered event is ignored.
            lock (m_taskRestartedEvents)
            {
                if (m_taskRestartedEvents.TryGetValue(task, out ManualResetEvent restarted))
                    restarted.Set();
            }
        }

        /// <summary>
        /// Card commands go straight to VertXApi with the short address instead of through Call and
        /// its cookie wait.
        /// </summary>
        public override int AddCard(string cardNumber, bool active, bool extendedGrantTime, bool antipassbackExemption, AccessGroup accessGroup, uint uniqueId)
            => VertXApi.AddCard(m_cMacAddressShort, cardNumber, active, extendedGrantTime, antipassbackExemption, accessGroup, uniqueId);

        public override int UpdateCredentialInfo(string cardNumber, bool activate, bool extendedGrantTime, bool antipassbackExemption, AccessGroup accessGroups)
            => VertXApi.UpdateCredentialInfo(m_cMacAddressShort, cardNumber, activate, extendedGrantTime, antipassbackExemption, accessGroups);

        public override string DumpCardRecord(string cardNumber) => VertXApi.DumpCardRecord(m_cMacAddressShort, cardNumber);

        public override int ResetOneCardholderStatus(uint nCardId) => VertXApi.ResetOneCardholderStatus(m_cMacAddressShort, nCardId);

        public override bool QueryGatewayInformation(out GatewayInfo gwInfo)
        {
            gwInfo = null;
            // The controller type is updated only from a valid answer that parses; otherwise it
            // keeps its previous value and the method returns false.
            if (Call(c => VertXApi.AsyncControllerInfo(c, m_cMacAddressShort)) is GatewayInfoResponse response && response.IsValid)
            {
                gwInfo = GatewayInfo.Parse(response.RawMessage);
                if (gwInfo != null)
                    m_controllerType = gwInfo.BoardType;
            }
            return gwInfo != null;
        }

        public override bool BuildInterfaces(GatewayInfo oGatewayInfo, out DiscoverInterfaces interfaces, out VertXError error)
        {
            interfaces = null;
            // Starts as a failure, so every early return reports the unit as not visible; only the
            // final step replaces it with success.
            error = new VertXError { Success = false, ErrorCode = VertXManualEnrollmentErrors.ErrorUnitNotVisible };
            var response = Call(c => VertXApi.AsyncDiscoverInterfaces(c, m_cMacAddressShort, 0, VertXConfiguration.Config.ResponseTimeout),
                VertXConfiguration.Config.ResponseTimeout) as DiscoverInterfacesResponse;
            if (response == null)
            {
                error.ErrorMessage = "The unit did not answer the interface discovery.";
                return false;
            }
            interfaces = response.DiscoverInterfaces;
            // The answer's status is dropped with its text (DiscoverInterfacesResponse): its outcome tells a failure.
            if (interfaces.Outcome?.Code.IsFailure() == true)
            {
                error.ErrorMessage = interfaces.Outcome.Message;
                return false;
            }
            error = new VertXError { Success = true };
            return true;
        }

        /// <summary>
        /// Runs the same discovery as BuildInterfaces.
        /// </summary>
        public override bool QueryExistingInterfaces(GatewayInfo oGatewayInfo, out DiscoverInterfaces interfaces, out VertXError error)
            => BuildInterfaces(oGatewayInfo, out interfaces, out error);

        public override int DownloadInterfaceCode(int nInterface, bool fProgram)
            => ResultOf(Call(c => VertXApi.AsyncDownloadInterfaceCode(c, m_cMacAddressShort, nInterface, fProgram)));

        public override int ExecuteChangeOverDb(int count, Action<TimeSpan> keepAlive)
        {
            // The caller is told how long to wait before the command is sent: the response timeout
            // plus the configured database operation delay.
            keepAlive?.Invoke(Timeout + VertXConfiguration.Config.AccessDbOperationDelay);
            return ResultOf(Call(c => VertXApi.AsyncExecuteChangeOverDB(c, m_cMacAddressShort, count)));
        }

        /// <summary>The legacy driver installs firmware through the unit's shell (see the extension), not through host commands.</summary>
        public override int FirmwareUpdate(FirmwareUpgradeCommand option) => -1;

        public override bool GetHiOOperationMode(out HiOOperationMode mode)
        {
            mode = default(HiOOperationMode);
            var response = Call(c => VertXApi.AsyncGetHiOOperationMode(c, m_cMacAddressShort, Timeout));
            string[] fields = (response?.RawMessage ?? string.Empty).Split(';');
            // Succeeds only when the result field is 0 and a second field holds an integer: "0;2"
            // gives mode 2.
            if (ResultOf(response) != 0 || fields.Length < 2 || !int.TryParse(fields[1], out int value))
                return false;
            mode = (HiOOperationMode)value;
            return true;
        }

        /// <summary>
        /// The descriptor's password goes with the request; without a descriptor an empty one is
        /// sent.
        /// </summary>
        public override int SetHiOOperationMode(HiOOperationMode mode)
            => ResultOf(Call(c => VertXApi.AsyncSetHiOOperationMode(c, m_cMacAddressShort, mode, m_extension.CurrentDescriptor?.Password ?? string.Empty, Timeout)));

        public override int GetLocalA2DLimits(V1000LocalA2DAddress eLocalA2DAddress, out byte bHRUL, out byte bHRLL, out byte bLRUL, out byte bLRLL)
        {
            // All four outputs stay zero whenever -1 is returned.
            bHRUL = bHRLL = bLRUL = bLRLL = 0;
            var response = Call(c => VertXApi.AsyncGetLocalA2DLimits(c, m_cMacAddressShort, eLocalA2DAddress)) as LocalA2DLimits;
            if (response == null || !response.IsValid)
                return -1;
            bHRUL = response.HRUL;
            bHRLL = response.HRLL;
            bLRUL = response.LRUL;
            bLRLL = response.LRLL;
            return 0;
        }

        /// <summary>
        /// The four limits travel as decimal text, so 200 is sent as "200".
        /// </summary>
        public override int SetLocalA2DLimits(V1000LocalA2DAddress eLocalA2DAddress, byte bHRUL, byte bHRLL, byte bLRUL, byte bLRLL)
            => ResultOf(Call(c => VertXApi.AsyncSetLocalA2DLimits(c, m_cMacAddressShort, eLocalA2DAddress, bHRUL.ToString(), bHRLL.ToString(), bLRUL.ToString(), bLRLL.ToString())));

        public override int GetLocalDebounce(V1000LocalA2DAddress eLocalA2DAddress, out byte bIterations)
        {
            bIterations = 0;
            var response = Call(c => VertXApi.AsyncGetLocalDebounce(c, m_cMacAddressShort, eLocalA2DAddress)) as LocalDebounce;
            if (response == null || !response.IsValid)
                return -1;
            bIterations = response.Iterations;
            return 0;
        }

        public override int SetLocalLocalDebounce(V1000LocalA2DAddress eLocalA2DAddress, byte bIterations)
            => ResultOf(Call(c => VertXApi.AsyncSetLocalDebounce(c, m_cMacAddressShort, eLocalA2DAddress, bIterations)));

        /// <summary>
        /// DateTime.MinValue stands for no answer; callers compare against it.
        /// </summary>
        public override DateTime GetTime()
            => (Call(c => VertXApi.AsyncGetSystemTime(c, m_cMacAddressShort)) as SystemTimeResponse)?.DeviceDateTime ?? DateTime.MinValue;

        public override InputStatusResponse QueryInputStatus(int nBoard)
            => Call(c => VertXApi.AsyncGetInputStatus(c, m_cMacAddressShort, nBoard)) as InputStatusResponse;

        public override string QueryInterfaceMemory(int nTarget, MemoryType eType, ushort usAddress, int nNBytes)
        {
            // The address is sent as decimal text; the result is null unless a valid memory answer
            // came.
            var response = Call(c => VertXApi.AsyncReadInterfaceMemory(c, m_cMacAddressShort, nTarget, (int)eType, usAddress.ToString().ToCharArray(), nNBytes));
            return response is InterfaceMemoryResponse memory && memory.IsValid ? memory.ValueRead : null;
        }

        public override RestartTaskResult RestartTask(GatewayTask gatewayTask, out int errorCode)
        {
            errorCode = ResultOf(Call(c => VertXApi.RestartTaskAsync(c, m_cMacAddressShort, gatewayTask)));
            // Any non-zero result, including -1 for no answer, is reported as a command error with
            // the code in errorCode.
            return errorCode == 0 ? RestartTaskResult.Accepted : RestartTaskResult.CommandError;
        }

        /// <summary>
        /// Two-byte write: address and value go as decimal text, so value 300 is sent as "300" with
        /// width 2.
        /// </summary>
        public override int WriteEEPROMData(int nTarget, ushort nAddress, ushort nValue, bool lastWrite)
            => ResultOf(Call(c => VertXApi.AsyncWriteEEPROM(c, m_cMacAddressShort, nTarget, nAddress.ToString().ToCharArray(), 2, nValue.ToString().ToCharArray(), lastWrite)));

        /// <summary>
        /// Single-byte form of the write above, with width 1.
        /// </summary>
        public override int WriteEEPROMData(int nTarget, ushort nAddress, byte nValue, bool lastWrite)
            => ResultOf(Call(c => VertXApi.AsyncWriteEEPROM(c, m_cMacAddressShort, nTarget, nAddress.ToString().ToCharArray(), 1, nValue.ToString().ToCharArray(), lastWrite)));

        /// <summary>Compiles the card database files from the input card file, through the card builder service.</summary>
        public int BuildCards(IVertXCardBuilder cardBuilder, string path, string inputFile, string identFile, string accessFile,
            string formatsFile, string cardsetFile, string logFile, int logLevel)
            => VertXApi.CompileCardDatabase(cardBuilder, path, inputFile, identFile, accessFile, formatsFile, cardsetFile, logFile, logLevel).Result;

        /// <summary>Turns the unit's card database files back into a readable card file, through the card builder service.</summary>
        public int DumpCardFile(IVertXCardBuilder cardBuilder, string path, string identFile, string accessFile, string formatFile,
            string cardsetFile, string outputFile, string logFile, int logLevel)
            => VertXApi.DecompileCardDatabase(cardBuilder, path, identFile, accessFile, formatFile, cardsetFile, outputFile, logFile, logLevel).Result;

        #endregion

        public override void Dispose()
        {
            // A second Dispose does nothing.
            if (m_disposed)
                return;
            // The unit's connection goes with its driver: a driver made again for the unit connects anew.
            Terminate();
            // From here every Call returns null without sending.
            m_disposed = true;
            VertXConnectionManager.Instance.ResponseReceived -= OnResponseReceived;
            VertXConnectionManager.Instance.UnitLost -= OnUnitLost;
            // Without Init there is no address, and so no table entry or pending messages to
            // clear.
            if (m_longMacAddress != null)
            {
                s_byFullMac.TryRemove(new string(m_longMacAddress), out _);
                VertXCommandMessageManager.RemoveAllPendingMessagesFromUnit(MacAddress);
            }
        }
    }
}
