/*
 * Turns one raw event-log line into a readable summary string. A static table, filled once by the
 * static constructor, maps a three-integer key to four texts: a class name, a task name, a
 * message, and a comma-separated list of labels for the trailing values. Parse matches the line
 * with a regex and builds the key from the taskcode, evtmsgtype and evtcode groups, in that order.
 * On a hit, it pairs each label with the semicolon-separated value at the same position. An
 * unknown key yields a line with the raw numbers, and any parse or conversion failure yields an
 * empty string.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// Takes a raw string from the event log and parses it into Class Code, Task Code, and Event message with description
    /// </summary>
    public class VertxRawMessageParser
    {
        /// <summary>
        /// Shared by all instances and written only in the static constructor, so it is complete
        /// before any Parse call. Item4 holds the field labels as one comma-separated string. Parse
        /// splits it only at commas, so label text keeps its leading spaces, and a label with no
        /// comma, such as a note, stays a single label.
        /// </summary>
        private static Dictionary<Tuple<int, int, int>, Tuple<String,String,String,String>> mappingstr = new Dictionary<Tuple<int, int, int>, Tuple<string, string, string,string>>();

        /// <summary>
        /// Entries are set through the indexer rather than Add, so a key listed twice would keep
        /// its last entry instead of throwing during type initialisation. Tuple keys compare by
        /// value, which is what lets Parse find them with a freshly built tuple.
        /// </summary>
        static VertxRawMessageParser()
        {
            // outputs item 1 : class | item2 : task | item3 : message | item4 : additional

            mappingstr[new Tuple<int, int, int>(1, 2, 22)] = new Tuple<string, string, string, string>("Identification ", "cardpinnum ", "Deny access – Card/PIN not found", "interfaceid, reader address,hexcardpin, nbits");
            // The same second and third numbers can appear under different first numbers, e.g.
            // (1,6,26) here and (2,6,26) below; they are separate entries with their own texts.
            mappingstr[new Tuple<int, int, int>(1, 6, 26)] = new Tuple<string, string, string, string>("Identification ", "badrdr ", "Deny access –Unknown reader", "interfaceid, reader address");
            mappingstr[new Tuple<int, int, int>(1, 1, 27)] = new Tuple<string, string, string, string>("Identification ", "cardid ", "Deny access –Card/PIN deleted", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(1, 26, 28)] = new Tuple<string, string, string, string>("Identification ", "cardidnum ", "Card number found ", "interfaceid, reader address,uniqueid, hexcardpin, nbits");
            mappingstr[new Tuple<int, int, int>(1, 2, 40)] = new Tuple<string, string, string, string>("Identification ", "cardpinnum ", "Host lookup ", "interfaceid, reader address,hexcardpin, nbits");
            mappingstr[new Tuple<int, int, int>(1, 5, 50)] = new Tuple<string, string, string, string>("Identification ", "cardidstat ", "Card updated ", "cardaction, uniqueid, result");
            mappingstr[new Tuple<int, int, int>(1, 8, 55)] = new Tuple<string, string, string, string>("Identification ", "taskstat ", "Databasechangeover", "result");

            // Several groups begin with an entry keyed (n, 10, 1) whose only label is version, so
            // only the first value is printed for it.
            mappingstr[new Tuple<int, int, int>(2, 10, 1)] = new Tuple<string, string, string, string>("Access ", "taskstring ", "Start task ", "version");
            mappingstr[new Tuple<int, int, int>(2, 1, 20)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Grant access ", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 21)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Grant access –Extended", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 23)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Deny access – Nodoor access", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 24)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Deny access – Doorschedule", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 6, 26)] = new Tuple<string, string, string, string>("Access ", "badrdr ", "Deny access –Unknown reader", "interfaceid, reader address");
            mappingstr[new Tuple<int, int, int>(2, 1, 27)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Deny access –Card/PIN deleted", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 3, 29)] = new Tuple<string, string, string, string>("Access ", "cardidpin ", "Deny access –Wrong PIN", "interfaceid, reader address,uniqueid, pin");
            mappingstr[new Tuple<int, int, int>(2, 1, 30)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Timed antipassback violation", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 31)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Real anti-passbackviolation", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 32)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Area violation ", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 33)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Real anti-passbackviolation exit", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 34)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Area violation exit ", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 35)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Deny access – Doorgroup/schedule notconfigured", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 36)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Deny access – Notactive", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 37)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Grant access – Inschedule elevator", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 1, 38)] = new Tuple<string, string, string, string>("Access ", "cardid ", "Grant access – Outschedule elevator", "interfaceid, reader address,uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 4, 39)] = new Tuple<string, string, string, string>("Access ", "visitorescort ", "Visitor message ", "interfaceid, reader address,uniqueid (visitor), escortid");
            mappingstr[new Tuple<int, int, int>(2, 27, 40)] = new Tuple<string, string, string, string>("Access ", "cardidnote ", "Post accessprocessor grantaccess", "interfaceid, reader address,uniqueid, note");
            mappingstr[new Tuple<int, int, int>(2, 27, 41)] = new Tuple<string, string, string, string>("Access ", "cardidnote ", "Post accessprocessor denyaccess", "interfaceid, reader address,uniqueid, note");
            mappingstr[new Tuple<int, int, int>(2, 5, 45)] = new Tuple<string, string, string, string>("Access ", "cardidstat ", "Reset card holderstatus", "cardreset, uniqueid, result");
            mappingstr[new Tuple<int, int, int>(2, 5, 50)] = new Tuple<string, string, string, string>("Access ", "cardidstat ", "Card updated ", "cardaction, uniqueid, result");
            mappingstr[new Tuple<int, int, int>(2, 41, 53)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "Card presentedcontains role-idwhich is invalid formm rule defined forthe reader", "interfaceid, reader address, MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 41, 54)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "Max numer ofMultiMan rulesactive", "interfaceid, reader address,MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 41, 55)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "Multi Man sequencetimeout", "interfaceid, reader address,MulitMan Rule, uniqueidCHG");
            mappingstr[new Tuple<int, int, int>(2, 41, 56)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan rulesprocessor error.", "interfaceid, reader address,MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 41, 57)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan Card andPIN sequence error.", "interfaceid, reader address,MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 41, 58)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan roles outof sequence", "interfaceid, reader address,MulitMan Rule, uniqueid");
            // Unlike most task names in the table, this one has no trailing space, so its output
            // has one space fewer before the following bar.
            mappingstr[new Tuple<int, int, int>(2, 44, 61)] = new Tuple<string, string, string, string>("Access ", "mmruleinvalid", "MultiMan ruledefined for readerinvalid.", "interfaceid, reader address");
            mappingstr[new Tuple<int, int, int>(2, 41, 62)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan GrantAccess with role idout of sequence.", "interfaceid, reader address,MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 41, 63)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan Soft GrantAccess", "interfaceid, reader address,MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 41, 64)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan ExtendedSoft Grant Access", "interfaceid, reader address,MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 41, 65)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan Soft GrantAccess Error", "interfaceid, reader address,MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 41, 66)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan Timeoutwhile waiting forPIN", "interfaceid, reader address,MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 45, 67)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan Hard RuleGrant Access", "interfaceid, reader address,MulitMan Rule, uniqueid");
            mappingstr[new Tuple<int, int, int>(2, 45, 68)] = new Tuple<string, string, string, string>("Access ", "mmcardid ", "MultiMan Hard RuleExtended GrantAccess", "interfaceid, reader address,MulitMan Rule, uniqueid");

            mappingstr[new Tuple<int, int, int>(3, 10, 1)] = new Tuple<string, string, string, string>("rs485 ", "taskstring ", "Start task ", "version");
            mappingstr[new Tuple<int, int, int>(3, 13, 20)] = new Tuple<string, string, string, string>("rs485 ", "interfacefunc", "Interface functionexecuted", "interfaceid, funccode,interfacetype, funcstatus,result");
            mappingstr[new Tuple<int, int, int>(3, 14, 70)] = new Tuple<string, string, string, string>("rs485 ", "interfaceeeprom", "EEPROM valueschanged", "interfaceid, interfacetype,eeaddr, eevalue, result");
            mappingstr[new Tuple<int, int, int>(3, 11, 120)] = new Tuple<string, string, string, string>("rs485 ", "interfacestat ", "Download interfaceprogram", "interfaceid, result");
            mappingstr[new Tuple<int, int, int>(3, 11, 121)] = new Tuple<string, string, string, string>("rs485 ", "interfacestat ", "Download interfaceEEPROM", "interfaceid, result");
            mappingstr[new Tuple<int, int, int>(3, 11, 122)] = new Tuple<string, string, string, string>("rs485 ", "interfacestat ", "Interface status ", "interfaceid, result");
            mappingstr[new Tuple<int, int, int>(3, 13, 123)] = new Tuple<string, string, string, string>("rs485 ", "interfacefunc", "Hi-O operationmode change.(EDGE EVO Only)", "Interfaceid, mode,interfacetype, funcstatus,result");

            mappingstr[new Tuple<int, int, int>(4, 10, 1)] = new Tuple<string, string, string, string>("I/O Linker ", "taskstring ", "Start task ", "version");
            mappingstr[new Tuple<int, int, int>(4, 19, 20)] = new Tuple<string, string, string, string>("I/O Linker ", "interfaceio ", "Interface eventmessage (classcode in I/OLinkerRules) event-reader messages.", "interfaceid, reader address,ioeventno, valuelogical");
            mappingstr[new Tuple<int, int, int>(4, 20, 21)] = new Tuple<string, string, string, string>("I/O Linker ", "localio ", "Local eventmessage (classcode in I/OLinkerRules)", "ioeventno, valuelogical");

            mappingstr[new Tuple<int, int, int>(5, 10, 1)] = new Tuple<string, string, string, string>("EventLogger ", "taskstring ", "Start task ", "version");
            // A single label means only the first semicolon-separated value is printed, shown
            // after this sentence. Because the additional group needs at least one character,
            // there is always one value to show.
            mappingstr[new Tuple<int, int, int>(5, 7, 20)] = new Tuple<string, string, string, string>("EventLogger ", "taskmsg ", "Upload currentmessages", "No additional fields.");
            mappingstr[new Tuple<int, int, int>(5, 7, 21)] = new Tuple<string, string, string, string>("EventLogger ", "taskmsg ", "Upload entire eventLog File", "No additional fields.");
            mappingstr[new Tuple<int, int, int>(5, 7, 23)] = new Tuple<string, string, string, string>("EventLogger ", "taskmsg ", "Message ID counterrollover", "No additional fields.");
            mappingstr[new Tuple<int, int, int>(5, 8, 24)] = new Tuple<string, string, string, string>("EventLogger ", "taskstat ", "Upload currentmessages by classcode", "classcode");
            mappingstr[new Tuple<int, int, int>(5, 8, 25)] = new Tuple<string, string, string, string>("EventLogger ", "taskstat ", "Upload allmessages by classcode", "classcode");
            mappingstr[new Tuple<int, int, int>(5, 7, 26)] = new Tuple<string, string, string, string>("EventLogger ", "taskmsg ", "Upload messagesby message ID", "No additional fields.");
            mappingstr[new Tuple<int, int, int>(5, 8, 27)] = new Tuple<string, string, string, string>("EventLogger ", "taskstat ", "Upload currentmessages bypriority", "priority");
            mappingstr[new Tuple<int, int, int>(5, 8, 28)] = new Tuple<string, string, string, string>("EventLogger ", "taskstat ", "Upload allmessages bypriority", "priority");

            mappingstr[new Tuple<int, int, int>(6, 10, 1)] = new Tuple<string, string, string, string>("Local I/O ", "taskstring ", "Start task ", "version");
            mappingstr[new Tuple<int, int, int>(6, 16, 21)] = new Tuple<string, string, string, string>("Local I/O ", "localfunc ", "Local functionexecuted", "funccode, funcstatus");
            mappingstr[new Tuple<int, int, int>(6, 17, 73)] = new Tuple<string, string, string, string>("Local I/O ", "localtimer ", "Timer changed ", "funccode, valuetimer");
            mappingstr[new Tuple<int, int, int>(6, 18, 93)] = new Tuple<string, string, string, string>("Local I/O ", "localatod ", "A to D limitschanged", "a2dNumber, upperhi, upperlo,lowerhi, lowerlo");
            mappingstr[new Tuple<int, int, int>(6, 17, 94)] = new Tuple<string, string, string, string>("Local I/O ", "localtimer ", "Debounce iterationschanged", "a2dNumber, iterations");
            mappingstr[new Tuple<int, int, int>(6, 17, 95)] = new Tuple<string, string, string, string>("Local I/O ", "localtimer ", "Poll delay changed ", "notused, delay");

            mappingstr[new Tuple<int, int, int>(7, 10, 1)] = new Tuple<string, string, string, string>("Monitor ", "taskstring ", "Start task ", "version");
            mappingstr[new Tuple<int, int, int>(7, 24, 20)] = new Tuple<string, string, string, string>("Monitor ", "settime ", "Set time ", "oldtime, newtime");
            mappingstr[new Tuple<int, int, int>(7, 10, 21)] = new Tuple<string, string, string, string>("Monitor ", "taskstring ", "Set Time Zone ", "timezone");
            // The note contains no comma, so the whole sentence is one label and the first value
            // is printed after it.
            mappingstr[new Tuple<int, int, int>(7, 8, 22)] = new Tuple<string, string, string, string>("Monitor ", "taskstat ", "Restart task ", "TasknumberNote: If restarting with Task99, an event is not received.");
            mappingstr[new Tuple<int, int, int>(7, 8, 23)] = new Tuple<string, string, string, string>("Monitor ", "taskstat ", "Stop task ", "tasknumber");
            mappingstr[new Tuple<int, int, int>(7, 7, 24)] = new Tuple<string, string, string, string>("Monitor ", "taskmsg ", "Root Password NotChanged.", "No additional fields.CHG");

            mappingstr[new Tuple<int, int, int>(8, 10, 1)] = new Tuple<string, string, string, string>("Peer to PeerSender", "taskstring ", "Start task ", "version");
            mappingstr[new Tuple<int, int, int>(9, 10, 1)] = new Tuple<string, string, string, string>("Peer to PeerReceiver", "taskstring ", "Start task ", "version");

            mappingstr[new Tuple<int, int, int>(10, 10, 1)] = new Tuple<string, string, string, string>("CommTask ", "taskstring ", "Start task ", "version");
            mappingstr[new Tuple<int, int, int>(10, 10, 30)] = new Tuple<string, string, string, string>("CommTask ", "taskstring ", "Invalid host calledcontroller", "invalidIPadd");

            mappingstr[new Tuple<int, int, int>(14, 10, 1)] = new Tuple<string, string, string, string>("SmartCardComm Task", "taskstring ", "Start task ", "version");
            mappingstr[new Tuple<int, int, int>(14, 28, 30)] = new Tuple<string, string, string, string>("SmartCardComm Task", "taskstat ", "Command Mode(Macro) Commandexecuted", "result");
            mappingstr[new Tuple<int, int, int>(14, 28, 31)] = new Tuple<string, string, string, string>("SmartCardComm Task", "taskstat ", "Serial Commandexecuted", "result");
            // The task name is empty, so nothing but spaces appears between the first two bars of
            // the output.
            mappingstr[new Tuple<int, int, int>(14, 29, 32)] = new Tuple<string, string, string, string>("SmartCardComm Task", "", "Card Detected ", "Device address, CSN");

        }

        /// <summary>
        /// Named groups capture a six-digit message number, then eight semicolon-terminated fields
        /// and a trailing additional part. The leading greedy (.)* backtracks, so the match starts
        /// at the last place where the rest of the pattern fits, and earlier text, including the
        /// optional literal prefix, is usually swallowed by it. With a longer number such as
        /// 1234567, only its last six digits, 234567, become msgnum. The additional group stops at
        /// the first space or caret: '4;0;77 tail' yields '4;0;77'.
        /// </summary>
        private System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(
                @"(.)*(1060;)?(?<msgnum>\d\d\d\d\d\d);(?<evtmsgtype>\d+);(?<classcode>\d+);(?<taskcode>\d+);(?<evtcode>\d+);(?<priority>\d+);(?<msgtime>[^;]+);(?<mac>[^;]+);(?<additional>[^\ ^]+)"
                , System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        /// <summary>
        /// Takes a raw string from the event log and parses it into Class Code, Task Code, and Event message with description
        /// </summary>
        /// <param name="raw"></param>
        /// <returns></returns>
        public String Parse(String raw)
        {

            try
            {
                var sb = new StringBuilder();

                // Failure to match is not checked here; an unsuccessful Match leaves every group
                // empty, so the problem surfaces at the conversions below.
                var m = r.Match(raw);

                // An empty group makes Convert.ToInt32 throw FormatException, and a digit run too
                // large for an int throws OverflowException; both end in the catch. Classcode,
                // priority, msgtime and mac are captured but not read by this method.
                var taskcode = Convert.ToInt32(m.Groups["taskcode"].Value);
                var evtmsgtype = Convert.ToInt32(m.Groups["evtmsgtype"].Value);
                var evtcode = Convert.ToInt32(m.Groups["evtcode"].Value);

                // The key is built as taskcode, evtmsgtype, evtcode. For example, taskcode 2,
                // evtmsgtype 1 and evtcode 20 select the Grant access entry of the table.
                var t = new Tuple<int, int, int>(taskcode, evtmsgtype, evtcode);

                if (mappingstr.ContainsKey(t))
                {
                    
                    var printresult = mappingstr[t];
                    
                    // Labels keep the space after each comma: 'interfaceid, reader address'
                    // becomes 'interfaceid' and ' reader address'.
                    var formatarray = printresult.Item4.Split(',');

                    // Values are matched to labels purely by position; the i-th value is printed
                    // under the i-th label.
                    var vals = m.Groups["additional"].Value.Split(';');

                    // The interpolated text is passed as the format string of AppendFormat. In
                    // this branch it holds only the digit-only msgnum and table text, neither of
                    // which contains braces.
                    sb.AppendFormat($"#:{m.Groups["msgnum"]}, {printresult.Item1} | {printresult.Item2} | {printresult.Item3} -- ");

                    // The loop runs over labels, not values, so surplus values are dropped and
                    // missing ones show '?'. Trace: labels interfaceid, reader address, uniqueid
                    // with additional '3;0;1234' append ' | interfaceid : 3 |  reader address : 0
                    // | uniqueid : 1234'. With additional '3', the last two labels show '?'.
                    for (int i = 0; i < formatarray.Length; i++)
                    {
                        sb.Append(" | " + formatarray[i] + " : " + (vals.Length > i ? vals[i] : "?"));
                    }
                }
                else
                {
                    // Unknown keys still produce a line showing the three key numbers in lookup
                    // order and the raw additional text. Because this text also becomes a
                    // composite format string, a brace in the additional part makes AppendFormat
                    // throw, and the method returns an empty string.
                    sb.AppendFormat($"#:{m.Groups["msgnum"]}, ???? {taskcode} | {evtmsgtype} | {evtcode} | {m.Groups["additional"].Value}");
                }
                return sb.ToString();
            }
            catch 
            { 
                // Reached for a null input (Regex.Match throws), a line that does not match, a
                // number that does not fit an int, or a format error. The cause is not kept, so
                // callers see only the empty result.
                return ""; 
            }
        }

    }

       
}
