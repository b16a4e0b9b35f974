/*
 * Turns a VertX reply string, whose fields end in a separator character, into a response object.
 * The static Build factory picks a response type from the message code and passes it the message
 * text. The protected string constructor trims the text and splits it on its own last character.
 * It reads the first token as the code, joins the middle tokens into RawMessage and hands those
 * same tokens to the virtual Parse, whose result becomes IsValid. A derived type can override
 * Parse and call ParseResult, which treats a leading "0" as success and otherwise stores a
 * described error through TraceVertxErrorCode.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using System;
using System.Linq;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// VertX error responses ALWAYS have this format: <Code in GT format|Local|Server sent response>;<0>;<last command exchanged>; <error code>;
    /// </summary>
    public class VertXResponse
    {
        /// <summary>
        /// if successful response is: <Code in GT format>; <response/error message>;
        /// </summary>
        private const int MinimumVertXResponseTokenCount = 3;

        /// <summary>
        /// Backing value for Code; the constructors set it to -1, and only the Code setter changes
        /// it after that.
        /// </summary>
        private int m_nCode;
        /// <summary>
        /// Stays -1 until ParseResult parses a first token into it.
        /// </summary>
        protected int m_nResult = -1;
        protected string m_sRawMessage = string.Empty;
        protected bool m_fIsValid;
        /// <summary>
        /// Backing field for Cookie; nothing in this class sets it apart from the Cookie setter.
        /// </summary>
        protected int m_nCookie;

        /// <summary>
        /// Gets specified raw response code or sets it.
        /// </summary>
        public int Code
        {
            get { return m_nCode; }
            set
            {
                // Zero is ignored, so when int.TryParse fails and yields 0, Code keeps -1 and
                // ResponseType keeps its sentinel.
                if (value != 0)
                {
                    m_nCode = value;
                    // Casting an int to the enum never throws, so ResponseType may hold a value
                    // with no named member.
                    ResponseType = (CommToHostMsg)value;
                }
            }
        }

        public CommToHostMsg ResponseType { get; private set; }

        /// <summary>
        /// Gets raw message or sets it.
        /// </summary>
        public string RawMessage { get; protected set; }

        /// <summary>
        /// Gets flag indicating whether response is valid or sets it.
        /// </summary>
        public bool IsValid { get; protected set; }

        /// <summary>
        /// Gets response error or null if response doesnt carry an error.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Gets flag indicating whether response timed out or sets it.
        /// </summary>
        public bool Timedout { get; set; }

        /// <summary>
        /// Gets response cookie used to identify the response sender or sets it.
        /// </summary>
        public int Cookie
        {
            get { return m_nCookie; }
            set { m_nCookie = value; }
        }

        public VertXResponse()
        {
            m_nCode = -1;
            // -1 is not checked against the enum's members; it marks that no code has been parsed.
            ResponseType = unchecked((CommToHostMsg)(-1));
            IsValid = false;
        }

        /// <summary>
        /// Protected ctor.
        /// </summary>
        /// <param name="sData"></param>
        protected VertXResponse(string sData) : this(false, sData)
        {
        }

        /// <summary>
        /// Protected ctor.
        /// </summary>
        /// <param name="timedout"></param>
        /// <param name="sData"></param>
        protected VertXResponse(bool timedout, string sData)
        {
            m_nCode = -1;
            ResponseType = unchecked((CommToHostMsg)(-1));
            IsValid = false;

            // Null, empty or all-whitespace input leaves the response invalid, with Code -1 and
            // RawMessage null.
            if (sData != null)
            {
                sData = sData.Trim();

                var nLength = sData.Length;
                if (0 < nLength)
                {
                    // The last character acts as the separator, so "12;0;a;b;" splits on ';' into
                    // ["12","0","a","b",""], with an empty final token.
                    var arrSeparators = new[] { sData[nLength - 1] };
                    var arrTokens = sData.Split(arrSeparators);

                    // At least three tokens are needed. For example, "5;x;" gives ["5","x",""],
                    // which passes, while "5;" gives two tokens and is left invalid.
                    if (MinimumVertXResponseTokenCount <= arrTokens.Length)
                    {
                        int code;
                        var isValidCode = int.TryParse(arrTokens[0], out code);
                        // Code is assigned before isValidCode is checked, but a failed parse
                        // yields 0, which the setter drops.
                        this.Code = code;

                        if (isValidCode)
                        {
                            //raw message is defined from index 2 to length - 3.

                            this.RawMessage = string.Join(";", arrTokens, 2, arrTokens.Length - 3);

                            // If response is valid, parse raw message contents
                            var elements = new string[arrTokens.Length - 3];
                            // These are the same tokens joined into RawMessage: from index 2 up to
                            // the one before the trailing empty token, skipping token 1. For
                            // "12;0;a;b;" both hold "a" and "b". With exactly three tokens the
                            // array is empty.
                            for (var i = 2; i < arrTokens.Length - 1; i++)
                            {
                                elements[i - 2] = arrTokens[i];
                            }

                            // If Parse throws, IsValid stays false and the exception text goes to
                            // Error instead of reaching the caller.
                            try
                            {
                                this.IsValid = this.Parse(elements);
                            }
                            catch (Exception ex)
                            {
                                // ToString on an exception includes its type, message and stack
                                // trace.
                                this.Error = ex.ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns VertXResponse built from the VertX device response message.
        /// </summary>
        /// <param name="oMsg"></param>
        /// <returns></returns>
        public static VertXResponse Build(ResponseMessage oMsg)
        {
            // Stays null for ResetVertX, so callers of Build must handle a null result.
            VertXResponse oResponse = null;
            // The code of the incoming message alone decides which response type parses it.
            switch ((CommToHostMsg)oMsg.Code)
            {
                case CommToHostMsg.GetGatewayStatus:
                    oResponse = new GatewayInfoResponse(oMsg.Message);
                    break;
                case CommToHostMsg.GetSystemTime:
                    oResponse = new SystemTimeResponse(oMsg.Message);
                    break;
                case CommToHostMsg.GetTzMnemonics:
                    oResponse = new TimeZoneMnemonicResponse(oMsg.Message);
                    break;
                case CommToHostMsg.GetTimeZone:
                    oResponse = new TimeZoneResponse(oMsg.Message);
                    break;
                case CommToHostMsg.GetCardsQueryResult:
                    // This response is built without the message text.
                    oResponse = new NumberOfCardsResponse();
                    break;
                case CommToHostMsg.GetGatewayOutputChannelsSaved:
                    oResponse = new SavedOutputsResponse(oMsg.Message);
                    break;
                case CommToHostMsg.GetCardholderStatus:
                    oResponse = new CardholderStatusResponse(oMsg.Message);
                    break;
                case CommToHostMsg.GetCardRecord:
                    oResponse = new CardRecordResponse(oMsg.Message);
                    break;
                case CommToHostMsg.WriteCafSetupBegin:
                    oResponse = new SimpleResponse(oMsg.Message);
                    break;
                case CommToHostMsg.CloseFile:
                    oResponse = new FileStatusResponse(oMsg.Message);
                    break;
                case CommToHostMsg.GetPortMode:
                    oResponse = new SimpleResponse(CommToHostMsg.GetPortMode);
                    break;
                case CommToHostMsg.GetPortRtsMode:
                    oResponse = new SimpleResponse(CommToHostMsg.GetPortRtsMode);
                    break;
                case CommToHostMsg.GetPortIpAddress:
                    oResponse = new SimpleResponse(CommToHostMsg.GetPortIpAddress);
                    break;
                case CommToHostMsg.GetPortMask:
                    oResponse = new SimpleResponse(CommToHostMsg.GetPortMask);
                    break;
                case CommToHostMsg.GetPortGateway:
                    oResponse = new SimpleResponse(CommToHostMsg.GetPortGateway);
                    break;
                case CommToHostMsg.DiscoverInterfaces:
                case CommToHostMsg.DiscoverInterfaces2:
                    oResponse = new DiscoverInterfacesResponse(oMsg.Message);
                    break;
                case CommToHostMsg.GetGatewayIpAddress:
                    oResponse = new SimpleResponse(CommToHostMsg.GetGatewayIpAddress);
                    break;
                case CommToHostMsg.ReadBytes:
                    oResponse = new SimpleResponse(oMsg.Message);
                    break;
                case CommToHostMsg.ReadLocalMemory:
                    oResponse = new InterfaceMemoryResponse(oMsg.Message);
                    break;
                case CommToHostMsg.CheckIpModules:
                case CommToHostMsg.GetAllCurrentStates:
                    oResponse = new InputStatusResponse(oMsg.Message);
                    break;
                case CommToHostMsg.ReadSystemMemory:
                case CommToHostMsg.ReadBits:
                case CommToHostMsg.GetModemInitString:
                case CommToHostMsg.GetModemDialString:
                case CommToHostMsg.GetModemAnswerString:
                case CommToHostMsg.ReadCurrentState:
                case CommToHostMsg.ReadFileDirectory:
                case CommToHostMsg.GetGatewayANS:
                case CommToHostMsg.GetCheckSum:
                case CommToHostMsg.WriteFileListEntry:
                case CommToHostMsg.WriteFile:
                    oResponse = new SimpleResponse(oMsg.Message);
                    break;
                case CommToHostMsg.GetResetSavedOutputsOnBreak:
                case CommToHostMsg.GetFix30AReconDisable:
                case CommToHostMsg.GetSiuRecoveryDisable:
                    // An extra "0;" is appended before parsing. For example, "123;abc;" becomes
                    // "123;abc;0;", giving tokens ["123","abc","0",""] and RawMessage "0". The
                    // base Parse accepts any tokens.
                    oResponse = new VertXResponse(oMsg.Message + "0;");
                    break;
                case CommToHostMsg.ReadA2DLimits:
                    oResponse = new LocalA2DLimits(oMsg.Message);
                    break;
                case CommToHostMsg.ReadDbRuleNum:
                    oResponse = new LocalDebounce(oMsg.Message);
                    break;
                case CommToHostMsg.ReadA2DAndSaveHighLimit:
                    oResponse = new ReadA2DResponse(oMsg.Message);
                    break;
                case CommToHostMsg.ResetVertX:
                    //should never be built this way(VertXResponse.Build(oMsg)) since it's a special case (no cookie + handled by uplink in ResetCommand)
                    break;
                default:
                    // The base type's Parse always returns true, so validity here depends only on
                    // a numeric first token and at least three tokens.
                    oResponse = new VertXResponse(oMsg.Timedout, oMsg.Message);
                    break;
            }
            return oResponse;
        }

        public override string ToString()
        {
            // Returns null when construction stopped before RawMessage was assigned.
            return RawMessage;
        }

        /// <summary>
        /// Looks up an ErrorDescriptionAttribute on the matching VertXErrorCodes member and stores
        /// its text in Error. If there is none, it stores the number as text.
        /// </summary>
        public void TraceVertxErrorCode(int errorCode)
        {
            try
            {
                var message = Convert.ToString(errorCode);
                var errorType = (VertXErrorCodes)errorCode;
                // For a value with no named member, ToString gives the number, GetField returns
                // null and the message stays numeric.
                var field = errorType.GetType().GetField(errorType.ToString());
                var attributes = field != null ? field.GetCustomAttributes(typeof(ErrorDescriptionAttribute), false) : new object[0];
                if (attributes.Length > 0)
                {
                    message = ((ErrorDescriptionAttribute)attributes[0]).ErrorDescription;
                }

                this.Error = message;
            }
            catch
            {
                // ignored
            }

            // This is outside the try block, so the response is marked invalid even if the lookup
            // throws.
            this.IsValid = false;
        }

        protected bool ParseResult(string[] arrTokens)
        {
            // Needs at least one token. An empty array throws, and the constructor catches that
            // into Error. A non-numeric token makes TryParse store 0, so TraceVertxErrorCode
            // receives 0.
            if (int.TryParse(arrTokens[0], out m_nResult) && 0 == m_nResult)
            {
                return true;
            }

            TraceVertxErrorCode(m_nResult);
            return false;
        }

        /// <summary>
        /// The base version accepts any token list; the value returned becomes IsValid in the
        /// constructor.
        /// </summary>
        protected virtual bool Parse(string[] arrTokens)
        {
            return true;
        }
    }
}
