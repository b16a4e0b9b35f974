using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.VertX.Api.Responses;


namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Parses one semicolon-separated controller log line; IsValid is true only if fields 1 to 8
    /// all parse.
    /// </summary>
    public class EventLogMessage
    {
        #region Constant and Enums

        private enum EventTimeOrigin
        {
            UnitTime,
            ServerTime,
            UnitTimedriftApplied
        }

        public enum MessageType
        {
            Unknown = 0,
            CardId = 1,
            CardPinNum = 2,
            CardIdPin = 3,
            VisitorEscort = 4,
            CardIdStat = 5,
            BadRdr = 6,
            TaskMsg =  7, // Message sent to the SS5200 Translator
            TaskStat = 8,  // Message sent by the task when it vacates the banners space
            TaskSupp = 9,  // Task banner message suppression
            TaskString = 10, // Messages put into the Banners area using the ## command syntax.
            InterfaceStat = 11, // I/O set/clr/trb info
            InterfaceInput = 12, // Command to file for input of card ID, PIN
            InterfaceFunc = 13, // Event Log query of io function  1111=x|x|x|x|x|x|x|x|
            InterfaceEEPROM = 14, // Event log printout of EEPROM (IO) setting
            LocalInput = 15, // Command to file for Local Panel input (7-digit  address)
            LocalFunc = 16, // Event Log query of io function (7-digit  address)
            LocalTimer = 17, // Event Log notification of local I/O timer
            LocalAtoD = 18, // Event Log notification of local I/O analog reading
            InterfaceIO = 19, // Event Log notification of interface I/O operation
            LocalIO = 20, // Event Log notification of local I/O operation
            InterfaceBits = 21, // Event Log status of interface I/O
            LocalBits = 22, // Event Log status of local I/O
            SetTime = 24, // Set the unit clock
            ConfigFile = 25, // Configuration logbook
            CardIdNum = 26, // Card query using ID value using xxx:xxx:xxx format
            CardIdNote = 27 // Card queried by ID and an annotation printed
        }

        public enum TaskCode
        {
            Identification = 1,
            Access = 2,
            RS485 = 3,
            IOLinker = 4,
            EventLogger = 5,
            LocalIO = 6,
            Monitor = 7,
            Sender = 8,
            Receiver = 9,
            Communication = 10,
            Cgi = 12
        }

        /// <summary>
        /// Event codes within the Identification and Access tasks; they share numbers with other
        /// tasks.
        /// </summary>
        private const uint UnknownCardOrPin = 22;
        private const uint RealAntipassbackViolation = 31;
        private const uint AreaViolation = 32;
        private const uint HostLookUpEventCode = 40;

        #endregion

        #region Fields

        protected string[] m_arrTokens;

        private readonly DateTime m_receivedServerTimestamp;

        private volatile EventTimeOrigin m_eventTimeOrigin;

        private System.DateTime m_dtMessageTime;

        private System.DateTime m_dtRealTime;

        private MessageType m_eMessageType;

        private TaskCode m_eTaskCode;

        protected bool m_fIsValid;

        private byte m_nClassCode;

        private uint m_nEventCode;

        private uint m_nMessageId;

        private uint m_nPriority;

        private string m_sMacAddress;

        private string m_originalMessage = string.Empty;


        /// <summary>
        /// Built once in the static constructor; never changed afterwards.
        /// </summary>
        protected static readonly List<byte> OfflineLogIdentMessageIds = new List<byte>();
        protected static readonly List<byte> OfflineLogAccessMessageIds = new List<byte>();

        #endregion

        #region Events

        public event EventHandler<Lantedor.EventArgs<string>> OnTrace;

        #endregion

        #region Static Data Members

        static EventLogMessage()
        {
            // Ident Events (badge may have occured offline)
            OfflineLogIdentMessageIds.Add((byte)UnknownCardOrPin);
            // 27 is used in both the Ident and Access lists; the task code decides which one
            // applies.
            OfflineLogIdentMessageIds.Add((byte)27); //CardIdNote
            OfflineLogIdentMessageIds.Add((byte)HostLookUpEventCode); // Look up valid card offline under check pin mode.

            // Access Events (Access deny may be offline)
            // See Vertx EDGE system manual for list of access event code
            // Event 22, 42, 43, 44, 45 are ignored here.
            OfflineLogAccessMessageIds.Add((byte)20); // Request to exit granted
            OfflineLogAccessMessageIds.Add((byte)21); // Valid card.
            OfflineLogAccessMessageIds.Add((byte)23); // Unknown card (code flag = 0)
            OfflineLogAccessMessageIds.Add((byte)24); // Valid card but secondary rule with invalid PIN
            OfflineLogAccessMessageIds.Add((byte)27); // Invalid card. (flag = 1)
            OfflineLogAccessMessageIds.Add((byte)29); // Timezone closed
            OfflineLogAccessMessageIds.Add((byte)RealAntipassbackViolation);
            OfflineLogAccessMessageIds.Add((byte)AreaViolation);
            OfflineLogAccessMessageIds.Add((byte)35); // Double-swipe required
            OfflineLogAccessMessageIds.Add((byte)36); // Security level violation.
            OfflineLogAccessMessageIds.Add((byte)37); // Second-Swipe-Card has not been swiped
            OfflineLogAccessMessageIds.Add((byte)38); // Identification failure
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The unit drift is applied after parsing, so MessageTime reflects corrected unit time.
        /// </summary>
        public static EventLogMessage Build(Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS.Alarm alarm, IReader[] arrReaders)
        {
            // 1060 is a sync request message. Looks like, after a device reboot, it sends as a first message: "1060;0;0;0;0;0;;00:00:00:00:00:00".
            // The next message processing cannot be a EventLogMessage since the sApi.EventLog() was not made. Strip-away the '1060;' part.
            var strippedData = alarm.Data.StartsWith("1060;") ? alarm.Data.Substring(5) : alarm.Data;

            // If the log was received at connection, the drift is not known. Response: (Alarm.DriftEstimate == TimeSpan.Zero.
            var result = Build(strippedData, arrReaders);
            // A zero drift still switches to drift-applied time, clamped to the server clock.
            if (result.m_dtMessageTime != DateTime.MinValue)
            {
                result.UseRealTime(alarm.DriftEstimate);
            }

            return result;
        }

        public static EventLogMessage Build(string sData, IReader[] arrReaders)
        {
            // Only the type field is read here; the subclass constructor does the full parse.
            MessageType eMessageType = GetMessageType(sData);

            switch (eMessageType)
            {
                case MessageType.CardPinNum:
                    return new CardPinNumEventLogMessage(sData, arrReaders);

                case MessageType.CardId:
                case MessageType.CardIdNote:
                    return new CardIdEventLogMessage(sData, arrReaders);

                case MessageType.CardIdPin:
                    return new CardIdPinEventLogMessage(sData, arrReaders);

                case MessageType.InterfaceIO:
                    return new InterfaceIOEventLogMessage(sData, arrReaders);

                case MessageType.LocalIO:
                    return new LocalIOEventLogMessage(sData);

                case MessageType.InterfaceStat:
                    return new InterfaceStatusEventLogMessage(sData);

                case MessageType.TaskString:
                    return new TaskStartedEventLogMessage(sData);

                // Unlisted types still parse their common fields, giving a base message.
                default:
                    return new EventLogMessage(sData);
            }
        }

        public static DateTime ExtractDate(string sData)
        {
            if (!String.IsNullOrEmpty(sData))
            {
                var arrTokens = sData.Split(';');

                if (arrTokens.Length >= 7)
                {
                    // ParseDate returns true even on failure with MinValue, so this throw is never
                    // reached through that path.
                    if (ParseDate(arrTokens[6], out var dateParsed))
                    {
                        return dateParsed;
                    }

                    // Throws only for a field count below seven when reached after the if; an
                    // empty or short line ends at the bare ArgumentException.
                    throw new ArgumentException($"Timestamp {arrTokens[6]} cannot be parsed. Time should be UTC. Consider resynchronizing unit {ExtractMac(sData)}.");
                }
            }

            throw new ArgumentException();
        }

        public static string ExtractMac(string sData)
        {
            if (!String.IsNullOrEmpty(sData))
            {
                var arrTokens = sData.Split(';');

                // Field 8 holds the MAC; shorter lines yield an empty string rather than null.
                if (arrTokens.Length >= 8)
                {
                    return arrTokens[7];
                }
            }

            return String.Empty;
        }
        #endregion

        #region constructor

        protected EventLogMessage(string sData)
        {
            // Captured at construction so server time means receipt time, not the time MessageTime
            // is read.
            m_receivedServerTimestamp = DateTime.UtcNow;
            m_originalMessage = sData;

            if (sData != null)
            {
                /*
                    - --------------------------------------------------------------------
                    - Message Semantics              Field #
                    - --------------------------------------------------------------------
                    - Message Index or Id               1       Some unsigned long value
                    - Message Type                      2       See above
                    - Class Code                        3       From above enumeration
                    - Task Code                         4       From above enumeration
                    - Event Code                        5       From above enumeration    -
                    - Priority                          6       Some unsigned long value
                    - Timestamp of Event                7       Local time
                    - Mac Address                       8       String that starts with 'B0'
                */

                m_arrTokens = sData.Split(';');

                // Fewer than eight fields, or a non-numeric id, leave the message invalid with
                // default values.
                if (m_arrTokens.Length >= 8 && UInt32.TryParse(m_arrTokens[0], out m_nMessageId))
                {
                    int nValue = 0;

                    if (Int32.TryParse(m_arrTokens[1], out nValue))
                    {
                        m_eMessageType = (MessageType)nValue;

                        if (Byte.TryParse(m_arrTokens[2], out m_nClassCode)
                            && Int32.TryParse(m_arrTokens[3], out nValue))
                        {
                            m_eTaskCode = (TaskCode)nValue;

                            if (UInt32.TryParse(m_arrTokens[4], out m_nEventCode)
                                && UInt32.TryParse(m_arrTokens[5], out m_nPriority)
                                && ParseDate(m_arrTokens[6], out m_dtMessageTime))
                            {
                                // A timestamp that failed to parse comes back as MinValue, so such
                                // lines fall back to server receipt time.
                                if (m_dtMessageTime == DateTime.MinValue)
                                {
                                    UseServerTime();
                                }

                                m_sMacAddress = m_arrTokens[7];

                                m_fIsValid = true;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Used for Lookup back log messages from the unit.
        ///
        /// Between these two, we ignore the "conflict entry" (spammer) (scenario of foo foo agent that clones a number of existing cards for denial of service purpose)
        ///     and only register a single "lookup request" entry. We store it in the database without checking with the AC directory.
        ///     And the Lantedor audit trail across different Sentinel units will permit detection and placing a conflict on a cardholder if need be.
        ///
        /// </summary>
        public bool IsLookupRequest { get { return m_eTaskCode == TaskCode.Identification && (m_nEventCode == HostLookUpEventCode || m_nEventCode == UnknownCardOrPin); } }

        public byte ClassCode { get { return m_nClassCode; } }

        public uint EventCode { get { return m_nEventCode; } }

        public bool IsValid { get { return m_fIsValid; } protected set { m_fIsValid = value; } }

        public string MacAddress { get { return m_sMacAddress; } }

        public TaskCode MessageTaskCode { get { return m_eTaskCode; } }

        public DateTime MessageTime
        {
            get
            {
                switch (m_eventTimeOrigin)
                {
                    case EventTimeOrigin.UnitTime:
                        return m_dtMessageTime;
                    case EventTimeOrigin.ServerTime:
                        return m_receivedServerTimestamp;
                    case EventTimeOrigin.UnitTimedriftApplied:
                        return m_dtRealTime;
                    default:
                        return m_dtMessageTime;
                }
            }
        }

        public string OriginalMessage
        {
            get { return m_originalMessage; }
        }

        public uint Priority { get { return m_nPriority; } }

        /// <summary>
        /// Only Access task events 31 and 32 count; the same codes under other tasks do not.
        /// </summary>
        public bool IsAntipassback { get { return m_eTaskCode == TaskCode.Access && (m_nEventCode == RealAntipassbackViolation || m_nEventCode == AreaViolation); } }

        /// <summary>
        /// This methods returns true when the message is an event that we log because it may have occured offline.
        /// The only events that qualify for it are access possibilities once the card match IDENT (or flipflop table).
        ///
        /// For reference:
        ///     20   Request to exit granted
        ///     21   Valid card presented
        ///     23   Unknown card or unknown PIN
        ///     24   Valid card but slave rule declined (e.g. PIN)
        ///     27   Invalid card (card is OFF or lost)
        ///     29   Timezone issue
        ///     31   Antipassback
        ///     32   Range (lowest-highest) issue
        ///     35   Double-swipe required (CSEL)
        ///     36   Wrong double-swipe level.
        ///     37   Second card was not swiped.
        ///     38   Second card was not swiped.
        /// </summary>
        public bool QualifiesAsOfflineLog
        {
            get
            {
                if (m_fIsValid)
                {
                    if (m_eTaskCode == TaskCode.Identification)
                    {
                        // The cast keeps only the low byte, so codes of 256 or more can alias
                        // listed codes.
                        return OfflineLogIdentMessageIds.Contains((byte)m_nEventCode);
                    }
                    if (m_eTaskCode == TaskCode.Access)
                    {
                        return OfflineLogAccessMessageIds.Contains((byte)m_nEventCode);
                    }
                }
                return false;
            }
        }

        #endregion

        #region public Methods

        public void UseServerTime()
        {
            m_eventTimeOrigin = EventTimeOrigin.ServerTime;
        }

        public void UseRealTime(TimeSpan drift)
        {
            m_eventTimeOrigin = EventTimeOrigin.UnitTimedriftApplied;
            // Example: unit time 10:00:00 with a drift of +00:00:05 gives 10:00:05 unless that is
            // later than now.
            m_dtRealTime = (m_dtMessageTime.Add(drift));

            // If timestamp turns out to be in the future, flatten it down to the DateTime.UtcNow
            var nowTime = DateTime.UtcNow;
            if (m_dtRealTime > nowTime)
            {
                // A future timestamp is clamped to the current UTC time.
                m_dtRealTime = nowTime;
            }
        }

        protected void Trace(string msg)
        {
            // Copying the handler first avoids a race with unsubscription between the check and
            // the call.
            var handler = OnTrace;
            if (handler != null)
            {
                handler(this, new Lantedor.EventArgs<string>(msg));
            }
        }

        #endregion

        #region Private Methods

        private static MessageType GetMessageType(string sData)
        {
            if (!String.IsNullOrEmpty(sData))
            {
                // Split into at most three parts; only the second is needed, which avoids
                // splitting the whole line.
                var arrTokens = sData.Split(new[] { ';' }, 3);

                if (arrTokens.Length >= 2)
                {
                    int nMessageType = 0;

                    Int32.TryParse(arrTokens[1], out nMessageType);

                    // An unparsable type gives 0, which is Unknown; unlisted numbers are cast
                    // through unchanged.
                    return (MessageType)nMessageType;
                }
            }

            return MessageType.Unknown;
        }

        private static bool ParseDate(string sDateTime, out DateTime dateParsed)
        {
            // Strings shorter than 23 characters are not matched at all.
            if (sDateTime != null && sDateTime.Length >= 23)
            {
                var oRegExUtc = new Regex(@"(\d{2}):(\d{2}):(\d{2}) UTC (\d{2}).(\d{2}).(\d{4})");

                // GMT is treated the same as UTC.
                var oMatch = oRegExUtc.Match(sDateTime.Replace("GMT", "UTC"));

                if (oMatch.Success)
                {
                    // Field order is day-month mixed: group 4 is month and group 5 is day, e.g.
                    // "12:30:00 UTC 03.15.2024" gives March 15.
                    dateParsed = new DateTime(
                        Int32.Parse(oMatch.Groups[6].Value), // Year
                        Int32.Parse(oMatch.Groups[4].Value), // Month
                        Int32.Parse(oMatch.Groups[5].Value), // Day
                        Int32.Parse(oMatch.Groups[1].Value), // Hour
                        Int32.Parse(oMatch.Groups[2].Value), // Minute
                        Int32.Parse(oMatch.Groups[3].Value), // Second
                        DateTimeKind.Utc);
                    return true;
                }
            }

            // A failed parse still returns true; callers detect it by DateTime.MinValue.
            dateParsed = DateTime.MinValue;
            return true;
        }

        #endregion
    }
}
