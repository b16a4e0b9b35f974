/*
 * Turns each unit operation into a numbered command with a body of ';'-terminated fields. It sends
 * the command through the extension's channel with the answer code it expects, the command code
 * plus 1000. The answer is then either parsed into a typed response or reduced to a result code.
 * Init records the MAC forms and the connected state before the extension's own connection
 * handling runs; Terminate and Dispose only clear that state. Interface resets and task restarts
 * are signalled through events that one caller arms and waits on while notification handlers set
 * them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using static Lantedor.AccessControl.Extensions.HID.VertX.Secure.Interop.VertXApi;
using Descriptor = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;
using AccessGroup = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation.JitInsertionData.AccessGroup;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Api
{
    /// <summary>
    /// The secure driver's API of one unit: each command goes through the extension's channel (see
    /// <see cref="Interop.VertXApi"/>) and waits for its answer, which 023's responses parse.
    /// </summary>
    public class VertXApiWrapper : VertXApiBase, IDisposable
    {
        /// <summary>
        /// Built with a null logger and given this wrapper, through which the state machine reaches
        /// the unit.
        /// </summary>
        private readonly HiOOperationModeTransitionStateMachine m_hioStateMachine;
        /// <summary>
        /// Stays Undefined until QueryGatewayInformation parses a board type.
        /// </summary>
        private BoardType m_controllerType = BoardType.Undefined;

        public event VoidDelegate<VertXManualEnrollmentErrors> ConnectionError;

        public VertXApiWrapper(Extension extension)
        {
            Extension = extension;
            m_hioStateMachine = new HiOOperationModeTransitionStateMachine(this, EtwLog.LogManager.NullLogger);
        }

        public Extension Extension { get; }

        public override BoardType ControllerType => m_controllerType;

        public override Descriptor DeviceExtensionDescriptor => Extension.CurrentDescriptor;

        public override HiOOperationModeTransitionStateMachine HiOOperationModeStateMachine => m_hioStateMachine;

        public override string ProxyUnitName => Extension.CurrentDescriptor?.Nickname;

        /// <summary>
        /// Empty rather than null before Init.
        /// </summary>
        public override string ShortMacAddress => m_shortMacAddress ?? string.Empty;

        public override string ShortMacForLogging => "[" + ShortMacAddress + "]";

        protected override IDatastoreProxy Proxy => Extension.Proxy;

        /// <summary>Whether the unit's firmware can send its log to a remote syslog server.</summary>
        public static bool IsRemoteSyslogSupported(Version firmwareVersion)
            => firmwareVersion != null && firmwareVersion >= MinimumFirmwareVersionForRemoteSyslog;

        /// <summary>The parsed answer of the unit; a timed-out response when none came.</summary>
        public static VertXResponse GetVertXResponse(string answer)
        {
            // A missing answer becomes a response flagged as timed out rather than null.
            if (answer == null)
                return new SimpleResponse { Timedout = true };
            // An answer no parser recognises still yields a plain response holding the raw text.
            return VertXResponse.Build(new ResponseMessage { Message = answer }) ?? new SimpleResponse(answer);
        }

        /// <summary>
        /// Callers cast the response and get null when the unit answered with another kind or timed
        /// out.
        /// </summary>
        private VertXResponse Call(int commandCode, string body, int responseCode)
            => GetVertXResponse(Send(Extension, commandCode, body, responseCode));

        /// <summary>
        /// For commands whose answers carry nothing but a result code.
        /// </summary>
        private int Result(int commandCode, string body, int responseCode) => ResultOf(Send(Extension, commandCode, body, responseCode));

        #region Connection

        /// <summary>The channel to the unit of the given MAC address is up: the extension's initialisation runs on it.</summary>
        public async Task Init(string physicalAddress, IPEndPoint endPoint, VoidDelegate<bool, int, string[]> onInitializing, ICommunicationClient communicationClient, CancellationToken token)
        {
            // Both MAC forms are upper-cased, and the full MAC is cleared for this connection.
            m_longMacAddress = physicalAddress.ToUpperInvariant().ToCharArray();
            m_fullMac = null;
            // The short form drops the first nine characters: "00:06:8E:02:20:3A" gives
            // "02:20:3A"; a string of nine characters or fewer is kept whole.
            m_shortMacAddress = physicalAddress.Length > 9 ? physicalAddress.Substring(9).ToUpperInvariant() : physicalAddress.ToUpperInvariant();
            m_cMacAddressShort = m_shortMacAddress.ToCharArray();
            // Marked connected before the extension's handler runs; only a connection exception
            // clears it again.
            m_isConnected = communicationClient != null;
            onInitializing?.Invoke(true, 0, null);
            try
            {
                await Extension.OnVertXConnected(token);
            }
            catch (VertxConnectionException exception)
            {
                m_isConnected = false;
                ConnectionError?.Invoke(exception.Error);
            }
        }

        /// <summary>The channel is closed: nothing more goes to the unit.</summary>
        public void Terminate() => m_isConnected = false;

        #endregion

        #region Commands

        public int SetLocalRelayTimer(int relayId, int periodInMs) => Result(57, $"{relayId};{periodInMs};", 1057);

        public int SetTime() => SetTime(DateTime.UtcNow);

        /// <summary>
        /// Fields are month, day, four-digit year, then 24-hour hour, minute and second. The value
        /// is formatted as given, so it must already be UTC.
        /// </summary>
        public int SetTime(DateTime utc) => Result(18, $"{utc:MM;dd;yyyy;HH;mm;ss};", 1018);

        public ReadA2DResponse QueryA2D(int interfaceId, int target) => Call(97, $"{interfaceId};{target};", 1097) as ReadA2DResponse;

        /// <summary>Arms the wait for an interface board to come back on line.</summary>
        public void PrepareWaitOnInterfaceReset(int interfaceId)
        {
            // The event is created on first use and reset on every call, so a signal from an
            // earlier reset cannot satisfy the next wait. Arm it before triggering the reset.
            lock (m_interfaceResetEvents)
                (m_interfaceResetEvents[interfaceId] ?? (m_interfaceResetEvents[interfaceId] = new ManualResetEvent(false))).Reset();
        }

        /// <summary>Waits (at most the given milliseconds) for the interface board to come back on line.</summary>
        public bool WaitOnInterfaceReset(int interfaceId, int milliseconds) => m_interfaceResetEvents[interfaceId]?.WaitOne(milliseconds) ?? false;

        /// <summary>An interface board went on or off line: whoever waits for it is released.</summary>
        public void OnInterfaceStatusUpdated(int interfaceId, bool online)
        {
            // Offline reports, out-of-range ids and interfaces never armed are ignored; waiting on
            // an interface never armed returns false at once.
            if (online && interfaceId >= 0 && interfaceId < m_interfaceResetEvents.Length)
                m_interfaceResetEvents[interfaceId]?.Set();
        }

        /// <summary>A task of the unit started again: whoever waits for it is released.</summary>
        public void OnTaskRestarted(GatewayTask task)
        {
            lock (m_taskRestartedEvents)
            {
                // Only tasks someone registered in the dictionary are signalled.
                if (m_taskRestartedEvents.TryGetValue(task, out ManualResetEvent restarted))
                    restarted.Set();
            }
        }

        /// <summary>Writes a card record (command 24): the fields in the order the unit keeps them, start and end as "date-time".</summary>
        private int WriteCardRecord(string cardNumber, bool active, bool extendedGrantTime, bool antipassbackExemption, AccessGroup accessGroup, uint uniqueId)
        {
            // Door groups fill up to eight slots and the rest stay 0; more than eight make CopyTo
            // throw.
            var groups = new uint[8];
            accessGroup.DoorAccessGroups.CopyTo(groups, 0);
            // Inactive records get a fixed past end date, and active ones 0 in that place.
            string endDate = active ? "0" : "2000/01/01";
            return Result(24, $"0;1;{cardNumber};0;1;{uniqueId};{string.Join(";", groups)};{(antipassbackExemption ? 1 : 0)};0;" +
                $"{(extendedGrantTime ? 1 : 0)};0;0;0-0;{endDate}-0;0;{(int)accessGroup.ElevatorAccessGroup};0;0;0;", 1024);
        }

        public override int AddCard(string cardNumber, bool active, bool extendedGrantTime, bool antipassbackExemption, AccessGroup accessGroup, uint uniqueId)
            => WriteCardRecord(cardNumber, active, extendedGrantTime, antipassbackExemption, accessGroup, uniqueId);

        public override int UpdateCredentialInfo(string cardNumber, bool activate, bool extendedGrantTime, bool antipassbackExemption, AccessGroup accessGroups)
        {
            // The existing record is read only to keep its unique id; every other field is
            // rewritten from the arguments.
            var record = DumpCardRecord(cardNumber)?.Split(';');
            // The id is field 15 of the dumped record; a missing record, a short record or an
            // unparsable field gives 0.
            uint uniqueId = record != null && record.Length > 15 && uint.TryParse(record[15], out uint id) ? id : 0;
            return WriteCardRecord(cardNumber, activate, extendedGrantTime, antipassbackExemption, accessGroups, uniqueId);
        }

        /// <summary>
        /// Returns the unit's answer text unparsed.
        /// </summary>
        public override string DumpCardRecord(string cardNumber) => Send(Extension, 25, $"{cardNumber};", 1025);

        public override int ResetOneCardholderStatus(uint nCardId) => Result(77, $"{nCardId};", 1077);

        public override bool QueryGatewayInformation(out GatewayInfo gwInfo)
        {
            gwInfo = null;
            // Only a valid gateway response is parsed; anything else leaves gwInfo null and
            // returns false.
            if (Call(79, string.Empty, 1079) is GatewayInfoResponse response && response.IsValid)
            {
                // The board type is cached for ControllerType; a failed query leaves the previous
                // value.
                gwInfo = GatewayInfo.Parse(response.RawMessage);
                if (gwInfo != null)
                    m_controllerType = gwInfo.BoardType;
            }
            return gwInfo != null;
        }

        public override bool BuildInterfaces(GatewayInfo oGatewayInfo, out DiscoverInterfaces interfaces, out VertXError error)
        {
            // The flag is true only for the EH400 board type; a null GatewayInfo counts as false.
            interfaces = new InterfaceDiscoverer(this).DiscoverInterfaces(oGatewayInfo?.BoardType == BoardType.EH400, out var outcome);
            var failed = new List<string>();
            foreach (var chain in outcome)
            {
                // Failed or timed-out chains are collected as "chain N: message", falling back to
                // the outcome code when no message exists.
                if (chain.Code == InterfaceDiscoverer.DiscoverInterfacesOutcomeCode.Fail || chain.Code == InterfaceDiscoverer.DiscoverInterfacesOutcomeCode.Timedout)
                    failed.Add($"chain {chain.Chain}: {chain.Message ?? chain.Code.ToString()}");
            }
            // Success needs both a result and no failed chain; otherwise the joined chain list
            // becomes the error message.
            error = interfaces != null && failed.Count == 0
                ? new VertXError { Success = true }
                : new VertXError { Success = false, ErrorCode = VertXManualEnrollmentErrors.ErrorUnitNotVisible, ErrorMessage = string.Join(", ", failed) };
            return error.Success;
        }

        public override bool QueryExistingInterfaces(GatewayInfo oGatewayInfo, out DiscoverInterfaces interfaces, out VertXError error)
        {
            interfaces = new InterfaceDiscoverer(this).QueryExistingInterfaces(oGatewayInfo?.BoardType == BoardType.EH400);
            // Only a null result counts as failure here, and it is reported as not connected.
            error = interfaces != null
                ? new VertXError { Success = true }
                : new VertXError { Success = false, ErrorCode = VertXManualEnrollmentErrors.NotConnected, ErrorMessage = "Not connected" };
            return interfaces != null;
        }

        /// <summary>
        /// Program and non-program downloads are separate commands, 3 and 4, answered by 1003 and
        /// 1004.
        /// </summary>
        public override int DownloadInterfaceCode(int nInterface, bool fProgram)
            => fProgram ? Result(3, nInterface + ";", 1003) : Result(4, nInterface + ";", 1004);

        public override int ExecuteChangeOverDb(int count, Action<TimeSpan> keepAlive)
        {
            // The caller is told to expect the delay plus a full response timeout before this
            // method returns.
            keepAlive?.Invoke(VertXConfiguration.Config.ResponseTimeout + VertXConfiguration.Config.AccessDbOperationDelay);
            // Blocks the calling thread for the configured delay before the command is sent.
            Thread.Sleep(VertXConfiguration.Config.AccessDbOperationDelay);
            // Counts below 1 are raised to 1, so 0 and negative counts send "1;".
            return Result(52, Math.Max(count, 1) + ";", 1052);
        }

        /// <summary>Installs the firmware package uploaded to the unit, with what to do with it (the command's code is the tree's own).</summary>
        public override int FirmwareUpdate(FirmwareUpgradeCommand option)
            => Result((int)Requests.FirmwareUpdate, (int)option + ";", 1000 + (int)Requests.FirmwareUpdate);

        public override bool GetHiOOperationMode(out HiOOperationMode mode)
        {
            mode = default(HiOOperationMode);
            var answer = Send(Extension, 99, string.Empty, 1099);
            // Skips the 10-character header; a missing or short answer leaves no fields.
            var fields = answer != null && answer.Length >= 10 ? answer.Substring(10).Split(';') : new string[0];
            // fields[1] carries the mode; a non-zero result, too few fields or a non-numeric value
            // returns false with the default mode.
            if (ResultOf(answer) != 0 || fields.Length < 2 || !int.TryParse(fields[1], out int value))
                return false;
            mode = (HiOOperationMode)value;
            return true;
        }

        /// <summary>
        /// The descriptor's password goes with the mode; without a descriptor an empty field is
        /// sent.
        /// </summary>
        public override int SetHiOOperationMode(HiOOperationMode mode)
            => Result(98, $"{(int)mode};{Extension.CurrentDescriptor?.Password ?? string.Empty};", 1098);

        public override int GetLocalA2DLimits(V1000LocalA2DAddress eLocalA2DAddress, out byte bHRUL, out byte bHRLL, out byte bLRUL, out byte bLRLL)
        {
            bHRUL = bHRLL = bLRUL = bLRLL = 0;
            // Returns -1 when the answer is missing, of another kind or invalid, and the limits
            // then stay 0.
            if (!(Call(54, (int)eLocalA2DAddress + ";", 1054) is LocalA2DLimits response) || !response.IsValid)
                return -1;
            bHRUL = response.HRUL;
            bHRLL = response.HRLL;
            bLRUL = response.LRUL;
            bLRLL = response.LRLL;
            return 0;
        }

        public override int SetLocalA2DLimits(V1000LocalA2DAddress eLocalA2DAddress, byte bHRUL, byte bHRLL, byte bLRUL, byte bLRLL)
            => Result(55, $"{(int)eLocalA2DAddress};{bHRUL};{bHRLL};{bLRUL};{bLRLL};", 1055);

        public override int GetLocalDebounce(V1000LocalA2DAddress eLocalA2DAddress, out byte bIterations)
        {
            bIterations = 0;
            // Same rule as the limits: -1 and zero iterations unless a valid debounce answer
            // arrives.
            if (!(Call(83, (int)eLocalA2DAddress + ";", 1083) is LocalDebounce response) || !response.IsValid)
                return -1;
            bIterations = response.Iterations;
            return 0;
        }

        public override int SetLocalLocalDebounce(V1000LocalA2DAddress eLocalA2DAddress, byte bIterations)
            => Result(84, $"{(int)eLocalA2DAddress};{bIterations};", 1084);

        /// <summary>
        /// Returns DateTime.MinValue when no valid time answer arrives.
        /// </summary>
        public override DateTime GetTime() => (Call(19, string.Empty, 1019) as SystemTimeResponse)?.DeviceDateTime ?? DateTime.MinValue;

        public override InputStatusResponse QueryInputStatus(int nBoard) => Call(95, nBoard + ";", 1095) as InputStatusResponse;

        public override string QueryInterfaceMemory(int nTarget, MemoryType eType, ushort usAddress, int nNBytes)
        {
            var response = Call(6, $"{nTarget};{(int)eType};{usAddress};{nNBytes};d;", 1006);
            // Null when the read fails, times out or the answer is invalid.
            return response is InterfaceMemoryResponse memory && memory.IsValid ? memory.ValueRead : null;
        }

        public override RestartTaskResult RestartTask(GatewayTask gatewayTask, out int errorCode)
        {
            // Any non-zero result counts as a command error, and the raw code is passed out to the
            // caller.
            errorCode = Result(12, (int)gatewayTask + ";", 1012);
            return errorCode == 0 ? RestartTaskResult.Restarted : RestartTaskResult.CommandError;
        }

        /// <summary>
        /// The third field is the value's width in bytes: 2 for this ushort overload, 1 for the
        /// byte overload below.
        /// </summary>
        public override int WriteEEPROMData(int nTarget, ushort nAddress, ushort nValue, bool lastWrite)
            => Result(7, $"{nTarget};{nAddress};2;{nValue};1;", 1007);

        public override int WriteEEPROMData(int nTarget, ushort nAddress, byte nValue, bool lastWrite)
            => Result(7, $"{nTarget};{nAddress};1;{nValue};1;", 1007);

        /// <summary>Compiles the card database files from the input card file, through the card builder service.</summary>
        public int BuildCards(IVertXCardBuilder cardBuilder, string path, string inputFile, string identFile, string accessFile,
            string formatsFile, string cardsetFile, string logFile, int logLevel)
            => cardBuilder.EndBuildCards(cardBuilder.BeginBuildCards(path, inputFile, identFile, accessFile, formatsFile, cardsetFile, logFile, logLevel, null, null));

        /// <summary>Turns the unit's card database files back into a readable card file, through the card builder service.</summary>
        public Task<int> DumpCardFile(IVertXCardBuilder cardBuilder, string path, string identFile, string accessFile, string formatFile,
            string cardsetFile, string outputFile, string logFile, int logLevel)
            => Task.Factory.FromAsync(cardBuilder.BeginDumpCardFile(path, identFile, accessFile, formatFile, cardsetFile, outputFile, logFile, logLevel, null, null),
                cardBuilder.EndDumpCardFile);

        #endregion

        /// <summary>
        /// Only sets the disposed and disconnected flags.
        /// </summary>
        public override void Dispose()
        {
            m_disposed = true;
            m_isConnected = false;
        }
    }
}
