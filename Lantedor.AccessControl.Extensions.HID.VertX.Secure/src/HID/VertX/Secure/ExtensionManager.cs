/*
 * Keeps one process-wide registry of connected VertX unit extensions, keyed by short MAC without
 * regard to case. It also exposes debug-console commands that look units up in that registry and
 * act on them. Extensions add and remove themselves through RegisterExtension and
 * UnregisterExtension. Almost every command resolves a unit with GetExtension and writes its
 * result to DebugMethodContext.Output rather than returning it. Other commands fetch unit log
 * files into a timestamped folder under the configuration and logs folder, probe a unit's network
 * ports, and start or stop packet captures. The capture state (service, tracked units, output
 * folder) is created on the first activation and shared by the activate, deactivate and print
 * commands.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using EtwLog;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;
using Lantedor.AccessControl.Extensions.HID.VertX.Secure.Interop;
using static Lantedor.AccessControl.Extensions.HID.VertX.DataModel.ExtensionBase;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Network.NetworkCapture;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure
{
    /// <summary>
    /// Singleton reached through Instance; the private constructor means the registry and capture
    /// state exist once per process.
    /// </summary>
    public sealed class ExtensionManager : IWebConsoleCommandProvider
    {
        /// <summary>
        /// Group name given to the UserCommand attribute on the FTP mode and download commands.
        /// </summary>
        private const string VertXCommands = @"VertX Secure commands";
        /// <summary>
        /// Built during type initialization, so the constructor runs once, before Instance is first
        /// read.
        /// </summary>
        private static readonly ExtensionManager s_oInstance = new ExtensionManager();

        public static ExtensionManager Instance
        {
            get { return s_oInstance; }
        }

        /// <summary>
        /// Keyed by each unit's VertXWrapper.ShortMacAddress. The ignore-case comparer lets
        /// "ab:cd:ef" and "AB:CD:EF" find the same unit, but separators and length must match the
        /// stored key exactly.
        /// </summary>
        private readonly ConcurrentDictionary<string, Extension> m_extensions =
            new ConcurrentDictionary<string, Extension>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// File names fetched from the unit's /var/log directory by GetVertXConfigAndLogFiles.
        /// </summary>
        private readonly string[] m_varLogMessagesFiles =
        {
            "messages",
            "messages.old",
            "messages.0",
        };

        /// <summary>
        /// Read once in the constructor, so the write test, log downloads and
        /// CleanVertXConfigurationFolder all use the path as it was at startup.
        /// </summary>
        private string m_vertXConfigurationFolder;

        /// <summary>
        /// Class logger whose FullName TraceAll and TraceNone use to subscribe and unsubscribe the
        /// debug output.
        /// </summary>
        private readonly Lantedor.Diagnostics.Logging.ILogger m_oLogger;
        private Lantedor.Diagnostics.Logging.ILogger m_loggerUsedByDebugMethod;
        /// <summary>
        /// Private, so the static field holds the only instance.
        /// </summary>
        private ExtensionManager()
        {
            m_loggerUsedByDebugMethod = Lantedor.Diagnostics.Logging.GlobalLogManager.CreateInstanceLogger(this, "VertX");
            m_oLogger = EtwLog.LogManager.GetClassLogger<VertXLogger>(typeof (ExtensionManager), VertXLogger.Log);
            m_vertXConfigurationFolder = ConfigAndLogsFolder;
        }

        /// <summary>
        /// The finalizer releases the capture service only if a capture was ever initialized;
        /// nothing else is disposed here.
        /// </summary>
        ~ExtensionManager()
        {
            if (m_captureService != null)
            {
                m_captureService.Dispose();
            }
        }

        private string ConfigAndLogsFolder
        {
            get
            {
                return VertXFileLocation.GetVertXConfigAndLogPath(true);
            }
        }

        public void ShowVertxConfiguration()
        {
            string strOutput = VertXConfiguration.Config.GetConfiguration();

            DebugMethodContext.Output.AppendLine(strOutput);
        }

        /// <summary>
        /// Accepts a full or a short MAC, because only the last eight characters are used as the
        /// registry key: "00:06:8e:12:34:56" becomes "12:34:56". Input shorter than eight
        /// characters is rejected before lookup. Exceptions from the push are written to the output
        /// instead of propagating.
        /// </summary>
        public void PushEEPROMFromDbToUnit(string Mac)
        {
            if (Mac.Length <8)
            {
                DebugMethodContext.Output.AppendLine("Wrong mac address should be xx:xx:xx:xx:xx:xx or xx:xx:xx format");
                return;
            }

            var shortmac = Mac.Substring(Mac.Length - 8);
            var unit = (Extension)GetExtension(shortmac);

            if (unit == null)
            {
                DebugMethodContext.Output.AppendLine($"No Unit with the mac address \"{Mac}\" could be found.");
                return;
            }

            DebugMethodContext.Output.AppendLine($"Pushing EEPROM values from the database to the unit with the mac address \"{Mac}\"");
            try
            {
                unit.PushAllEEPROMValues();
                DebugMethodContext.Output.AppendLine("Done.");
            }
            catch (Exception ex)
            {
                DebugMethodContext.Output.AppendLine($"Something wrong happened: {ex}");
            }
        }

        /// <summary>
        /// Uses the same MAC handling as PushEEPROMFromDbToUnit: the last eight characters select
        /// the unit and anything shorter is rejected. A failure of the cache clear is reported in
        /// the output.
        /// </summary>
        public void ClearEEPROMCacheFileForUnit(string Mac)
        {
            if (Mac.Length < 8)
            {
                DebugMethodContext.Output.AppendLine("Wrong mac address should be xx:xx:xx:xx:xx:xx or xx:xx:xx format");
                return;
            }

            var shortmac = Mac.Substring(Mac.Length - 8);
            var unit = (Extension)GetExtension(shortmac);

            if (unit == null)
            {
                DebugMethodContext.Output.AppendLine($"No Unit with the mac address \"{Mac}\" could be found.");
                return;
            }
            DebugMethodContext.Output.AppendLine($"Clearing the EEPROM cache for the unit with the mac address \"{Mac}\"");
            try
            {
                unit.ClearEEPROMCache();
                DebugMethodContext.Output.AppendLine("Done.");
            }
            catch (Exception ex)
            {
                DebugMethodContext.Output.AppendLine($"Something wrong happened: {ex}");
            }
        }

        /// <summary>
        /// Writes the text produced by VertXConfiguration.Config.MakeFile to a VertxConfig.gconfig
        /// file relative to the current directory.
        /// </summary>
        public void MakeVertxConfigurationFile()
        {
            string strOutput = VertXConfiguration.Config.MakeFile();

            string strFile1 = Environment.CurrentDirectory + @"\ConfigurationFiles\VertxConfig.gconfig";
            string strFile2 = Environment.CurrentDirectory + @"\VertxConfig.gconfig";
            string strFile = string.Empty;

            // Prefers an existing file under ConfigurationFiles, then one directly in the current
            // directory. When neither exists, the ConfigurationFiles path is used.
            if (File.Exists(strFile1))
                strFile = strFile1;
            else if (File.Exists(strFile2))
                strFile = strFile2;
            else
                strFile = strFile1;

            // The location is reported before the write, so it is printed even if the write then
            // fails.
            DebugMethodContext.Output.AppendLine("File was saved in " + Path.GetDirectoryName(strFile));

            // A StreamWriter opened on a path replaces any existing file content.
            using (StreamWriter strwriter = new StreamWriter(strFile))
            {
                strwriter.WriteLine(strOutput);
            }
        }

        /// <summary>
        /// Prints one line per registered unit with its short MAC and the extension's hash code,
        /// which tells apart different instances registered under the same MAC over time. Units
        /// without a VertX Descriptor or short MAC are skipped.
        /// </summary>
        public void ListAllExtensions()
        {
            // Values on a ConcurrentDictionary is a snapshot, so registrations during the loop do
            // not affect it.
            foreach (Extension extension in m_extensions.Values)
            {
                if (extension == null)
                    continue;

                Descriptor vertXDesc = extension.DeviceExtensionDescriptor as Descriptor;

                if (vertXDesc == null || vertXDesc.MacAddressShort == null)
                    continue;

                DebugMethodContext.Output.AppendFormat("<{0}> {1}\r\n",
                    vertXDesc.MacAddressShort, "Hash: " + extension.GetHashCode());
            }
        }

        /// <summary>
        /// units is a semicolon-separated list of unit Guids, and empty entries are dropped. Each
        /// id yields one token: "+" when EngageLockdown returned true, "/" when it returned false,
        /// or "-" when no registered unit has that Guid. The sign is followed by the Guid in
        /// 32-digit "N" form and ";". For example, a first unit that accepts and a second id that
        /// is unknown give "+&lt;guid1&gt;;-&lt;guid2&gt;;--END--".
        /// </summary>
        public void Lockdown(bool activate, bool onlyIfDifferent, string units)
        {
            var formattedUnits = units.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder();

            foreach (var id in formattedUnits)
            {
                // An entry that is not a valid Guid makes the constructor throw, which ends the
                // command before anything is written.
                var guid = new Guid(id);
                // Linear scan of the registry, because it is keyed by MAC and not by Guid.
                var found = m_extensions.Values.FirstOrDefault(x => x.UnitGuid == guid);
                if (found != null)
                {
                    sb.AppendFormat(found.EngageLockdown(activate, onlyIfDifferent) ? "+{0};" : "/{0};", guid.ToString("N"));
                }
                else
                {
                    sb.AppendFormat("-{0};", guid.ToString("N"));
                }
            }

            // The terminator follows all tokens, so a caller parsing the output can tell the list
            // is complete.
            sb.Append("--END--");
            DebugMethodContext.Output.AppendLine(sb.ToString());
        }

        /// <summary>
        /// Subscribes the debug output to every severity of this class's logger, identified by its
        /// FullName.
        /// </summary>
        public void TraceAll()
        {

            DebugMethodContext.SubscribeLogger(LogSeverity.All, m_oLogger.FullName);

            DebugMethodContext.Output.Append("All traces activated");
        }

        /// <summary>
        /// Sends one output-function command straight to the unit through VertXApi. The reported
        /// result stays -1 when no unit has the given short MAC.
        /// </summary>
        public void SetCommandOutputFunction(string sShortMac, int target, int functionCode, int state)
        {
            int ret = -1;

            Extension extension = (Extension)GetExtension(sShortMac);

            if (extension != null)
            {
                ret = VertXApi.CmdOutputFunction(extension, target, functionCode, state, CallType.Normal);
            }

            DebugMethodContext.Output.Append("Command output sent. Result: " + ret);
        }

        /// <summary>
        /// door chooses which outputs on the given interface are reset: 1 picks outputs with
        /// function code 11, 2 picks code 27, and 3 picks both. Each matching output is driven to
        /// state 0 and then, only if that call returned 0, to state 1. The second call's result
        /// decides which success message is printed.
        /// </summary>
        public void ResetDoorForced(string shortMac, int interfaceId, int door)
        {

            Extension extension = (Extension)GetExtension(shortMac);

            foreach (var item in extension.OutputExtensions)
            {
                OutputDescriptor desc = (OutputDescriptor)item.Descriptor;

                if (((desc.InterfaceID == interfaceId) && ((door == 1) || (door == 3)) && (desc.FunctionCode == 11)) ||
                   ((desc.InterfaceID == interfaceId) && ((door == 2) || (door == 3)) && (desc.FunctionCode == 27)))
                {
                    if (VertXApi.CmdOutputFunction(extension, interfaceId, desc.FunctionCode, 0, CallType.Normal) == 0)
                    {
                        int ret = VertXApi.CmdOutputFunction(extension, interfaceId, desc.FunctionCode, 1, CallType.Normal);
                        DebugMethodContext.Output.AppendFormat((ret == 0) ? "Reset door forced succeeded" : "Reset door forced FAILED");
                    }
                    else
                    {
                        // The function code is cast to the enum only so that the output shows its
                        // name instead of the number.
                        DebugMethodContext.Output.AppendFormat("SetCommandOutput failed for interface [{0}] and door: [{1}]\r\n", interfaceId, (Common.Enumerations.FunctionCodes.V100FunctionCode)desc.FunctionCode);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a short MAC either as "xx:xx:xx" or as six hex digits without separators, in any
        /// case, and asks that unit to dump its card file.
        /// </summary>
        public void DumpCardFile(string ShortMac)
        {
            Match match = Regex.Match(ShortMac, @"[0-9a-f]{2}:[0-9a-f]{2}:[0-9a-f]{2}", RegexOptions.IgnoreCase);

            // When the colon form matches anywhere in the text, the input is used unchanged as the
            // lookup key.
            if (!match.Success)
            {
                // Group 1 repeats three times, so its Captures hold the three hex pairs: "12AB34"
                // yields "12", "AB" and "34", which are rebuilt as "12:AB:34".
                match = Regex.Match(ShortMac, @"([0-9a-f][0-9a-f]){3}", RegexOptions.IgnoreCase);
                if (!match.Success)
                {
                    DebugMethodContext.Output.AppendFormat("\"{0}\" is not a Mac address.", ShortMac);
                    return;
                }
                else
                {
                    CaptureCollection captures = match.Groups[1].Captures;
                    ShortMac = string.Format("{0}:{1}:{2}", captures[0], captures[1], captures[2]);
                }
            }

            Extension extension = (Extension)GetExtension(ShortMac);

            if (extension == null)
            {
                DebugMethodContext.Output.AppendFormat("No such unit known by the Access Manager.");
                return;
            }

            string strFileName = extension.RequestDumpCardFile();

            DebugMethodContext.Output.AppendFormat("Dump completed into file {0}", strFileName);
        }

        /// <summary>
        /// Both numeric arguments must parse as int before the unit is looked up. The raw strings,
        /// not the parsed values, are echoed in the output, and message is passed to
        /// VertXApi.SendCommandToVertX unchanged.
        /// </summary>
        public void SendCommandToVertX(string shortMac, string cmdCode, string message, string expectedResponseCode)
        {
            int cmdCodeInt;

            if (!int.TryParse(cmdCode, out cmdCodeInt))
            {
                DebugMethodContext.Output.Append("Invalid parameter [cmdCode]\r\n");
                return;
            }

            int expectedResponseCodeInt;

            if (!int.TryParse(expectedResponseCode, out expectedResponseCodeInt))
            {
                DebugMethodContext.Output.Append("Invalid parameter [expectedResponseCode]\r\n");
                return;
            }

            Extension extension = (Extension)GetExtension(shortMac);

            if (extension == null)
            {
                DebugMethodContext.Output.Append("Unable to retrieve the Extension. Possible cause: invalid short Mac address or unit not connected.");
                return;
            }

            DebugMethodContext.Output.Append("Sending command to unit\r\n");
            DebugMethodContext.Output.Append(string.Format("     - Mac:                  {0}\r\n", shortMac));
            DebugMethodContext.Output.Append(string.Format("     - cmdCode:              {0}\r\n", cmdCode));
            DebugMethodContext.Output.Append(string.Format("     - message:              {0}\r\n", message));
            DebugMethodContext.Output.Append(string.Format("     - expectedResponseCode: {0}\r\n", expectedResponseCode));

            var returnedValue = VertXApi.SendCommandToVertX(extension, cmdCodeInt, message, expectedResponseCodeInt);

            DebugMethodContext.Output.Append(string.Format("\r\nReturn value:\r\n     - [{0}]\r\n", returnedValue));
        }

        /// <summary>
        /// Reverses TraceAll by removing the same subscription at every severity.
        /// </summary>
        public void TraceNone()
        {
            DebugMethodContext.UnsubscribeLogger(LogSeverity.All, m_oLogger.FullName);

            DebugMethodContext.Output.Append("All traces deactivated");
        }

        /// <summary>
        /// Prints the unit's clock next to the local UTC clock, and the difference between them in
        /// seconds.
        /// </summary>
        public void Time(string sShortMac)
        {
            Extension extension = (Extension)GetExtension(sShortMac);

            if (extension != null)
            {
                DateTime unitTime = extension.VertXWrapper.GetTime();

                // DateTime.MinValue is treated as the value GetTime returns when the unit time
                // could not be read.
                if (unitTime != DateTime.MinValue)
                {
                    DateTime LocalTime = DateTime.UtcNow;
                    // Positive when the unit clock is behind: a unit at 12:00:00 and a local time
                    // of 12:00:05 give a drift of 5 seconds.
                    TimeSpan delta = LocalTime - unitTime;

                    DebugMethodContext.Output.AppendLine();
                    DebugMethodContext.Output.AppendFormat("   Unit  time={0} {1}\r\n", unitTime.ToShortDateString(), unitTime.ToLongTimeString());
                    DebugMethodContext.Output.AppendFormat("   Local time={0} {1}\r\n", LocalTime.ToShortDateString(), LocalTime.ToLongTimeString());
                    DebugMethodContext.Output.AppendFormat("   Drift time={0} sec.\r\n", delta.TotalSeconds);
                    DebugMethodContext.Output.AppendLine();
                }
                else
                    DebugMethodContext.Output.AppendLine("Error retriving time from unit.");
            }
            else
                DebugMethodContext.Output.AppendLine("Unit not found.");
        }

        /// <summary>
        /// The header is written here; DebugOutputEventMapping writes the mappings themselves.
        /// </summary>
        public void ShowEventsMapping(string shortMac)
        {
            Extension extension = (Extension)GetExtension(shortMac);

            if (extension == null)
            {
                DebugMethodContext.Output.Append("Unable to retrieve the Extension. Possible cause: invalid short Mac address or unit not connected.");
                return;
            }

            DebugMethodContext.Output.AppendLine("Event mappings of VertX with short MAC address : " + shortMac);

            extension.DebugOutputEventMapping();
        }

        /// <summary>
        /// Runs a ping, then plain TCP connects to the configured telnet port, 22, the configured
        /// FTP port and 4050, in that order, writing one section per test. A failed connect only
        /// fails its own section. Any other exception, such as an unparsable ipAddress, ends the
        /// whole run in the outer handler.
        /// </summary>
        public void TestUnitNetworkAccess(string ipAddress)
        {
            try
            {
                IPAddress ip = IPAddress.Parse(ipAddress);

                using (Ping ping = new Ping())
                {
                    DebugMethodContext.Output.AppendLine("-----------------------------------------------------------------------------------");
                    DebugMethodContext.Output.AppendLine("Pinging IP: " + ip.ToString());

                    // Send blocks until a reply arrives or the default timeout expires; a timeout
                    // shows up in Status rather than as an exception.
                    PingReply pingReply = ping.Send(ip);

                    if (pingReply != null)
                    {
                        DebugMethodContext.Output.AppendFormat("Ping reply status: {0}, {1}ms\r\n", pingReply.Status, pingReply.RoundtripTime);
                    }

                    DebugMethodContext.Output.AppendLine();
                    DebugMethodContext.Output.AppendLine();
                }

                int port = VertXConfiguration.Config.TelnetPort;
                DebugMethodContext.Output.AppendLine("-----------------------------------------------------------------------------------");
                DebugMethodContext.Output.AppendLine("Testing telnet connection on port: " + port.ToString());

                // The sockets are IPv4 stream sockets, so the tests expect an IPv4 address.
                using (Socket connectSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    IPEndPoint ipEndPoint = new IPEndPoint(ip, port);

                    try
                    {
                        // Connect blocks. Success only shows that the port accepts TCP, and the
                        // using block closes the socket right away.
                        connectSocket.Connect(ipEndPoint);
                        DebugMethodContext.Output.AppendLine("Telnet connection succeeded.");
                    }
                    catch (SocketException ex)
                    {
                        DebugMethodContext.Output.AppendLine("Telnet connection failed.\r\n" + ex.Message);
                    }

                    DebugMethodContext.Output.AppendLine();
                    DebugMethodContext.Output.AppendLine();
                }

                port = 22;
                DebugMethodContext.Output.AppendLine("-----------------------------------------------------------------------------------");
                DebugMethodContext.Output.AppendLine("Testing SSH connection on port: " + port.ToString());

                using (Socket connectSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    IPEndPoint ipEndPoint = new IPEndPoint(ip, port);

                    try
                    {
                        connectSocket.Connect(ipEndPoint);
                        DebugMethodContext.Output.AppendLine("SSH connection succeeded.");
                    }
                    catch (SocketException ex)
                    {
                        DebugMethodContext.Output.AppendLine("SSH connection failed.\r\n" + ex.Message);
                    }

                    DebugMethodContext.Output.AppendLine();
                    DebugMethodContext.Output.AppendLine();
                }

                port = VertXConfiguration.Config.FTPPort;
                DebugMethodContext.Output.AppendLine("-----------------------------------------------------------------------------------");
                DebugMethodContext.Output.AppendLine("Testing FTP connection on port: " + port.ToString());

                using (Socket connectSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    IPEndPoint ipEndPoint = new IPEndPoint(ip, port);

                    try
                    {
                        connectSocket.Connect(ipEndPoint);
                        DebugMethodContext.Output.AppendLine("FTP connection succeeded.");
                    }
                    catch (SocketException ex)
                    {
                        DebugMethodContext.Output.AppendLine("FTP connection failed.\r\n" + ex.Message);
                    }

                    DebugMethodContext.Output.AppendLine();
                    DebugMethodContext.Output.AppendLine();
                }

                port = 4050;
                DebugMethodContext.Output.AppendLine("-----------------------------------------------------------------------------------");
                DebugMethodContext.Output.AppendLine("Testing VertX command TCP connection on port: " + port.ToString());

                using (Socket connectSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    IPEndPoint ipEndPoint = new IPEndPoint(ip, port);

                    try
                    {
                        connectSocket.Connect(ipEndPoint);
                        DebugMethodContext.Output.AppendLine("VertX connection succeeded.");
                    }
                    catch (SocketException ex)
                    {
                        DebugMethodContext.Output.AppendLine("VertX connection failed.\r\n" + ex.Message);
                    }

                    DebugMethodContext.Output.AppendLine();
                    DebugMethodContext.Output.AppendLine();
                }
            }
            catch (Exception ex)
            {
                DebugMethodContext.Output.AppendLine("*****************************************************************************************");
                DebugMethodContext.Output.AppendLine("ERROR\r\n");
                DebugMethodContext.Output.AppendLine();
                DebugMethodContext.Output.AppendLine(ex.ToString());
                DebugMethodContext.Output.AppendLine("*****************************************************************************************");
            }
        }

        /// <summary>
        /// Returns true only when the configuration folder already exists and FileWriteTest.txt
        /// could be created or overwritten in it with the current time. A missing folder gives
        /// false without creating it, and any exception is logged and also gives false.
        /// </summary>
        public bool TestWriteAccess()
        {
            try
            {
                var strFolder = m_vertXConfigurationFolder;
                if (Directory.Exists(strFolder))
                {
                    using (StreamWriter strWriter = File.CreateText(Path.Combine(strFolder, "FileWriteTest.txt")))
                    {
                        strWriter.WriteLine(DateTime.Now.ToString());
                    }

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                m_oLogger.TraceInformation(string.Format("Error during FileCache root folder write access test: {0}", ex));
                return false;
            }
        }

        /// <summary>
        /// Normalizes the short MAC, looks the unit up, and waits on GetVertXConfigAndLogFiles. It
        /// then prints the resulting folder and any collected errors.
        /// </summary>
        public void GetVertXConfigAndEventsFiles(string shortMac, string webUser, string webPassword)
        {
            // FormatMac throws ArgumentException for a value that does not reduce to six
            // characters, and nothing here catches it.
            shortMac = FormatMac(shortMac);

            Extension extension = (Extension)GetExtension(shortMac);

            if (extension == null)
            {
                DebugMethodContext.Output.AppendLine("*****************************************************************************************");
                DebugMethodContext.Output.AppendLine("ERROR");
                DebugMethodContext.Output.AppendLine();
                DebugMethodContext.Output.AppendFormat("Unit with MAC: [{0}] could not be found\r\n", shortMac);
                DebugMethodContext.Output.AppendLine("*****************************************************************************************");
                return;
            }

            DebugMethodContext.Output.AppendFormat("Retrieving information for unit: {0}, IP: {1}, Firmware: {2}\r\n",
                                extension.ProxyUnit.Name, extension.EndPoint.Address, extension.ProxyUnit.FirmwareVersion);
            DebugMethodContext.Output.AppendLine();

            // Null credentials become empty strings before use.
            webUser = webUser ?? string.Empty;
            webPassword = webPassword ?? string.Empty;

            var ip = extension.EndPoint.Address;
            var communicationClient = extension.CommunicationClient;

            // .Result blocks the calling thread until every download finishes; the default token
            // never signals cancellation.
            var retval = GetVertXConfigAndLogFiles(shortMac, ip, webUser, webPassword, communicationClient, default(CancellationToken)).Result;
            string strFolder = retval.Item1;
            string strError = retval.Item2;

            DebugMethodContext.Output.AppendLine("Configuration and event files available here:");
            DebugMethodContext.Output.AppendLine("\t" + strFolder);

            if (!string.IsNullOrEmpty(strError))
            {
                DebugMethodContext.Output.AppendFormat("\r\n\r\n*** Some errros were encountered ***\r\n\r\n{0}\r\n\r\n", strError);
            }
        }

        /// <summary>
        /// Deletes the whole configuration folder recursively, and only when confirm is true; a
        /// folder that is already gone is ignored without output.
        /// </summary>
        public void CleanVertXConfigurationFolder(bool confirm)
        {
            if (!confirm)
            {
                DebugMethodContext.Output.AppendLine(m_vertXConfigurationFolder + " was not deleted.");
                return;
            }

            try
            {
                Directory.Delete(m_vertXConfigurationFolder, true);
                DebugMethodContext.Output.AppendLine(m_vertXConfigurationFolder + " was deleted successfully.");
            }
            catch (DirectoryNotFoundException)
            {
                //silent
            }
            catch (Exception ex)
            {
                DebugMethodContext.Output.AppendLine("Error trying to delete " + m_vertXConfigurationFolder + "\r\n\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// With no argument every registered unit is flagged; with a Guid, only the unit with that
        /// UnitGuid is flagged. A Guid string of all zeros parses to Guid.Empty and so also flags
        /// every unit.
        /// </summary>
        public void ForceIOLinkerRestart(string optionalUnitGuid)
        {
            Guid unitGuid = Guid.Empty;
            if (!string.IsNullOrEmpty(optionalUnitGuid) && !Guid.TryParse(optionalUnitGuid, out unitGuid))
            {
                DebugMethodContext.Output.AppendLine("Invalid argument, optionalUnitGuid is not a valid Guid");
                return;
            }

            foreach (var extension in m_extensions.Values)
            {
                if (unitGuid != Guid.Empty && unitGuid == extension.UnitGuid)
                {
                    extension.SetForceIOLinkerRestart();
                }
                else if (unitGuid == Guid.Empty)
                {
                    extension.SetForceIOLinkerRestart();
                }
            }
        }

        /// <summary>
        /// Marks the unit's IP address as failed in FTPAlternateManager, which is keyed by the
        /// address string rather than by MAC.
        /// </summary>
        [Lantedor.Diagnostics.Logging.DebugMethod(DisplayName = "Force Unit Into Alternative FTP Transfert Mode", Description = "Force a unit into the alternative FTP transfert mode.", IsHidden = false, IsSecured = false)]
        [Lantedor.Platform.Interfaces.UserCommand(VertXCommands)]
        public void ForceUnitIntoAlternativeFtpTransfertMode(string shortMac)
        {
            try
            {
                Extension extension = (Extension)GetExtension(shortMac);

                if (extension == null)
                {
                    DebugMethodContext.Output.Append("Unable to retrieve the Extension. Possible cause: invalid short Mac address or unit not connected.");
                    return;
                }

                FTPAlternateManager.ForceUnitIntoFtpFailureState(extension.EndPoint.Address.ToString());
                DebugMethodContext.Output.AppendLine("The unit was successfully forced into the alternative FTP transfert mode.");
            }
            catch (Exception ex)
            {
                DebugMethodContext.Output.AppendLine("Error while trying to force the unit into the alternative FTP transfert mode: " + ex);
            }
        }

        /// <summary>
        /// Clears the failure state that ForceUnitIntoAlternativeFtpTransfertMode set for the
        /// unit's IP address.
        /// </summary>
        [Lantedor.Diagnostics.Logging.DebugMethod(DisplayName = "Reset Unit From Alternative FTP Transfert Mode", Description = "Reset a unit from the alternative FTP transfert mode.", IsHidden = false, IsSecured = false)]
        [Lantedor.Platform.Interfaces.UserCommand(VertXCommands)]
        public void ResetUnitFromAlternativeFtpTransfertMode(string shortMac)
        {
            try
            {
                Extension extension = (Extension)GetExtension(shortMac);

                if (extension == null)
                {
                    DebugMethodContext.Output.Append("Unable to retrieve the Extension. Possible cause: invalid short Mac address or unit not connected.");
                    return;
                }

                FTPAlternateManager.ClearUnitFailure(extension.EndPoint.Address.ToString());
                DebugMethodContext.Output.AppendLine("The unit was successfully reset from the alternative FTP transfert mode.");
            }
            catch (Exception ex)
            {
                DebugMethodContext.Output.AppendLine("Error while trying to reset the unit from the alternative FTP transfert mode: " + ex);
            }
        }

        /// <summary>
        /// Downloads a single file synchronously through the unit's communication client and
        /// reports how long it took.
        /// </summary>
        [Lantedor.Diagnostics.Logging.DebugMethod(DisplayName = "Download File", Description = "Download file from unit to local computer.", IsHidden = false, IsSecured = false)]
        [Lantedor.Platform.Interfaces.UserCommand(VertXCommands)]
        public void DownloadFile(string shortMac, string remotePath, string localPath)
        {
            try
            {
                Extension extension = (Extension)GetExtension(shortMac);

                if (extension == null)
                {
                    DebugMethodContext.Output.Append("Unable to retrieve the Extension. Possible cause: invalid short Mac address or unit not connected.");
                    return;
                }

                Stopwatch sw = new Stopwatch();

                //Measure the download
                sw.Start();
                var downloaded = extension.CommunicationClient.DownloadFile(remotePath, localPath);
                sw.Stop();

                if (downloaded)
                {
                    // The size is read from the local copy after the download, so it reflects what
                    // was written to localPath.
                    FileInfo file = new FileInfo(localPath);
                    DebugMethodContext.Output.AppendLine("Download successful. File size: " + file.Length + " bytes. Elapsed time " + sw.Elapsed.ToString());
                }
                else
                {
                    DebugMethodContext.Output.AppendLine("File could not be downloaded.");
                }
            }
            catch (Exception ex)
            {
                DebugMethodContext.Output.AppendLine("Error while trying to download file: " + ex);
            }
        }

        /// <summary>
        /// Builds the "xx:xx:xx" registry key from the output of
        /// VertXFileLocation.ConvertMacAddressToValidPathFormat, which must be exactly six
        /// characters. Each character keeps its position, so "abcdef" becomes "ab:cd:ef".
        /// </summary>
        private string FormatMac(string shortMac)
        {
            var mac = VertXFileLocation.ConvertMacAddressToValidPathFormat(shortMac);

            if (mac.Length != 6)
            {
                throw new ArgumentException("Invalid shortMac value.");
            }

            return string.Format("{0}{1}:{2}{3}:{4}{5}", mac[0], mac[1], mac[2], mac[3], mac[4], mac[5]);
        }

        /// <summary>
        /// Downloads each named file from remotePath into localStorageRootPath one after another,
        /// creating the local folder first. A failed file, including one cancelled through token,
        /// is recorded in errors and the loop continues, so one missing file does not stop the
        /// rest.
        /// </summary>
        private async Task GetFilesAsync(ICommunicationClient communicationClient, string localStorageRootPath, string remotePath, IEnumerable<string> files, StringBuilder errors, CancellationToken token)
        {
            if (!Directory.Exists(localStorageRootPath))
            {
                Directory.CreateDirectory(localStorageRootPath);
            }

            foreach (var fileName in files)
            {
                // Remote paths are joined with "/" because they name files on the unit, while
                // local paths use Path.Combine.
                var remoteFile = string.Format("{0}/{1}", remotePath, fileName);
                var localFile = Path.Combine(localStorageRootPath, fileName);

                try
                {
                    await communicationClient.DownloadFileAsync(remoteFile, localFile, token);
                }
                catch (Exception ex)
                {
                    errors.AppendFormat("Error trying to download file: {0}\r\n{1}\r\n", remoteFile, ex.ToString());
                }
            }
        }

        /// <summary>
        /// Fetches the unit's error log page over HTTP with the web credentials and saves it as
        /// ErrorLog.htm in an ErrorLog subfolder. Any WebException from the HTTP attempt triggers
        /// one retry over HTTPS, whose failures are swallowed.
        /// </summary>
        private void GetErrorLog(IPAddress ipAddress, string webUser, string webPassword, string localStorageRootPath, StringBuilder errors)
        {
            string strresult = null;
            // Relaxed header parsing is switched on for these requests and switched off again in
            // the finally block, even when both attempts fail.
            SetAllowUnsafeHeader(true);

            //Now try to read via API
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(String.Format("http://{0}/cgi-bin/ErrorLog.cgi?Mode=1&Output=1", ipAddress));
            // The callback accepts a server certificate only when validation reported no SSL
            // policy errors.
            request.ServerCertificateValidationCallback = RemoteCertificateValidation;
            request.Credentials = new NetworkCredential(webUser, webPassword);
            WebResponse response = null;

            try
            {
                response = request.GetResponse();
                using (StreamReader objReader = new StreamReader(response.GetResponseStream()))
                {
                    strresult = objReader.ReadToEnd();
                }
            }
            catch (WebException)
            {
                //Try https protocol
                request = (HttpWebRequest)HttpWebRequest.Create(String.Format("https://{0}/cgi-bin/ErrorLog.cgi?Mode=1&Output=1", ipAddress));
                request.Credentials = new NetworkCredential(webUser, webPassword);

                try
                {
                    response = request.GetResponse();
                    using (StreamReader objReader = new StreamReader(response.GetResponseStream()))
                    {
                        strresult = objReader.ReadToEnd();
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // The response variable holds whichever attempt succeeded last, so a single
                // dispose covers both the HTTP and the HTTPS path.
                SetAllowUnsafeHeader(false);
                if (response != null)
                {
                    response.Dispose();
                }
                response = null;
            }

            // A null or empty body from both attempts is reported as an error instead of writing
            // an empty file.
            if (!String.IsNullOrEmpty(strresult))
            {
                string errorLogFolder = Path.Combine(localStorageRootPath, "ErrorLog");
                if (!Directory.Exists(errorLogFolder))
                {
                    Directory.CreateDirectory(errorLogFolder);
                }

                File.WriteAllText(Path.Combine(errorLogFolder, "ErrorLog.htm"), strresult);
            }
            else
            {
                errors.AppendLine("Could not retrieve ErrorLogs");
            }
        }

        /// <summary>
        /// Returns a pair of the local folder and the accumulated error text. When the write test
        /// fails or any exception occurs, the folder is the literal "NO FILES CREATED", which
        /// callers print as the location.
        /// </summary>
        internal async Task<Tuple<string, string>> GetVertXConfigAndLogFiles(string macAddress, IPAddress ipAddress, string user, string password, ICommunicationClient communicationClient, CancellationToken token)
        {
            StringBuilder errors = new StringBuilder();

            if (!TestWriteAccess())
            {
                errors.AppendLine(string.Format("No write access to {0}", m_vertXConfigurationFolder));
                return new Tuple<string, string>("NO FILES CREATED", errors.ToString());
            }

            try
            {
                macAddress = VertXFileLocation.ConvertMacAddressToValidPathFormat(macAddress);
                var localPath = Path.Combine(m_vertXConfigurationFolder, macAddress);

                // Each run gets its own subfolder, named with the local time in yyyyMMdd_HHmmss
                // form, under the unit's MAC folder, so repeated runs do not overwrite each other.
                localPath = Path.Combine(localPath, DateTime.Now.ToString("yyyyMMdd_HHmmss"));
                // The /var/log files are fetched only when FetchVarLogMessagesOnConnect is set.
                // The timestamped path is returned either way.
                if (VertXConfiguration.Config.FetchVarLogMessagesOnConnect)
                {
                    //Get files in /var/log
                    await GetFilesAsync(
                        communicationClient,
                        Path.Combine(localPath, "VarLogMessages"),
                        "/var/log",
                        m_varLogMessagesFiles,
                        errors,
                        token);
                }

                return new Tuple<string, string>(localPath, errors.ToString());
            }
            catch (Exception ex)
            {
                errors.AppendLine("*****************************************************************************************");
                errors.AppendLine("ERROR\r\n");
                errors.AppendLine();
                errors.AppendLine(ex.ToString());
                errors.AppendLine("*****************************************************************************************");

                return new Tuple<string, string>("NO FILES CREATED", errors.ToString());
            }
        }

        /// <summary>
        /// Certificate callback: a certificate passes only when SslPolicyErrors is None.
        /// </summary>
        private bool RemoteCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Uses reflection to set the private useUnsafeHeaderParsing field on System.Net's internal
        /// SettingsSectionInternal instance, which governs how strictly HttpWebRequest parses
        /// response headers. Returns true when the field was found and set, and false when any of
        /// these internal members is absent.
        /// </summary>
        private static bool SetAllowUnsafeHeader(bool val)
        {
            //Get the assembly that contains the internal class
            Assembly a = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
            if (a != null)
            {
                //Use the assembly in order to get the type for the internal class
                Type settingsSectionType = a.GetType("System.Net.Configuration.SettingsSectionInternal");
                if (settingsSectionType != null)
                {
                    // Section is a static non-public property, so it is read through InvokeMember
                    // with no target object.
                    object section = settingsSectionType.InvokeMember("Section",
                        BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty, null, null, new object[] { });
                    if (section != null)
                    {
                        FieldInfo useUnsafeHeaderParsing = settingsSectionType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (useUnsafeHeaderParsing != null)
                        {
                            useUnsafeHeaderParsing.SetValue(section, val);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// TryAdd keeps the first extension registered under a short MAC. A later one with the same
        /// key is not stored and logs nothing.
        /// </summary>
        public void RegisterExtension(Extension oExtension)
        {
            if (m_extensions.TryAdd(oExtension.VertXWrapper.ShortMacAddress, oExtension))
            {
                oExtension.ExposedLogger.TraceInformation("Registering to ExtensionManager (Hash:{0})", oExtension.GetHashCode());
            }
        }

        /// <summary>
        /// Removal goes by short MAC alone, so it removes whichever instance is stored under that
        /// key. A null key is checked first because the dictionary throws on null keys.
        /// </summary>
        public void UnregisterExtension(Extension oExtension)
        {
            Extension ext;

            if (oExtension.VertXWrapper.ShortMacAddress != null &&
                m_extensions.TryRemove(oExtension.VertXWrapper.ShortMacAddress, out ext))
            {
                ext.ExposedLogger.TraceInformation("Unregistering from ExtensionManager (Hash:{0})", oExtension.GetHashCode());
            }
        }

        /// <summary>
        /// Returns the last eight characters lower-cased for inputs longer than eight characters,
        /// the whole input lower-cased otherwise, and null for null.
        /// </summary>
        private static string GetShortMac(string sMac)
        {
            return
                sMac != null && sMac.Length > 8
                ? sMac.Substring(sMac.Length - 8).ToLower()
                : (sMac != null ? sMac.ToLower() : null);
        }

        /// <summary>
        /// Exact-key lookup in the case-insensitive registry; returns null when no unit is
        /// registered under sMac.
        /// </summary>
        public ExtensionBase GetExtension(string sMac)
        {
            Extension extension;
            m_extensions.TryGetValue(sMac, out extension);

            return extension;
        }

        /// <summary>
        /// The capture service and the tracking list stay null until InitializeNetworkCapture runs
        /// on the first activation.
        /// </summary>
        private CaptureService m_captureService;
        /// <summary>
        /// Adapter stored by FixNetworkAdapterForCapture and used by the one-argument
        /// ActivateNetworkCapture.
        /// </summary>
        private PhysicalAddress m_fixedNetworkAdapterForCaptures;
        private bool m_isNetworkCaptureInitialized;
        /// <summary>
        /// Descriptor PhysicalAddress strings of units currently being captured. The same string is
        /// the id passed to StartCapture and StopCapture.
        /// </summary>
        private IList<string> m_networkCapturedUnits;
        private string m_networkCapturesFolder;

        /// <summary>
        /// Defaults for the two simple activation overloads: a 10 MB size limit, 365 days, and a
        /// ring buffer of 100.
        /// </summary>
        private const int m_defaultNetworkCaptureFileSizeInMb = 10;
        private readonly TimeSpan m_defaultNetworkCaptureDuration = TimeSpan.FromDays(365);
        private const uint m_defaultNetworkCaptureRingBufferSize = 100;

        /// <summary>
        /// Six hex pairs separated by ":" or "-", anchored and in an atomic group, for example
        /// "00-06-8e-12-34-56". Group 1 captures the first five pairs and group 2 the last.
        /// </summary>
        private const string m_macRegex = "^(?>(?:([0-9a-f]{2})[:-]){5}([0-9a-f]{2}))$";
        /// <summary>
        /// Three hex pairs in the same form, for example "12:34:56".
        /// </summary>
        private const string m_shortMacRegex = "^(?>(?:([0-9a-f]{2})[:-]){2}([0-9a-f]{2}))$";

        /// <summary>
        /// Starts captures with the default limits on the adapter whose full MAC is given.
        /// </summary>
        public void ActivateNetworkCapture(string UnitShortMac, string NetworkAdapterMac)
        {
            var networkAdapter = BuildPhysicalAddress(NetworkAdapterMac);
            ActivateNetworkCaptureEx(UnitShortMac, networkAdapter, m_defaultNetworkCaptureFileSizeInMb, m_defaultNetworkCaptureDuration, m_defaultNetworkCaptureRingBufferSize);
        }

        /// <summary>
        /// Needs FixNetworkAdapterForCapture to have stored an adapter first; otherwise only an
        /// error is printed.
        /// </summary>
        public void ActivateNetworkCapture(string UnitShortMac)
        {
            if (m_fixedNetworkAdapterForCaptures == null)
            {
                DebugMethodContext.Output.AppendFormat("*** ERROR: No default network adapter has been selected{0}", Environment.NewLine);
                return;
            }
            ActivateNetworkCaptureEx(UnitShortMac, m_fixedNetworkAdapterForCaptures, m_defaultNetworkCaptureFileSizeInMb, TimeSpan.FromDays(365), m_defaultNetworkCaptureRingBufferSize);
        }

        /// <summary>
        /// String overload for the console. All three numbers are parsed before anything starts, so
        /// a single message lists every bad value. For example, "20", "48" and "5" capture up to 20
        /// MB for 48 hours with a ring buffer of 5.
        /// </summary>
        public void ActivateNetworkCaptureEx(string UnitShortMac, string NetworkAdapterMac, string SizeLimitInMB, string TimeLimitInHours, string RingBufferSize)
        {
            var networkAdapter = BuildPhysicalAddress(NetworkAdapterMac);
            StringBuilder errMsg = new StringBuilder("*** ERROR: ");
            bool hasErrors = false;

            int sizeInMb;
            if (!int.TryParse(SizeLimitInMB, out sizeInMb))
            {
                errMsg.AppendFormat("Cannot convert {0} into a size limit in megabytes. ", SizeLimitInMB);
                hasErrors = true;
            }

            int timeInHours;
            if (!int.TryParse(TimeLimitInHours, out timeInHours))
            {
                errMsg.AppendFormat("Cannot convert {0} into a time limit in hours. ", TimeLimitInHours);
                hasErrors = true;
            }

            uint ringBufferSize;
            if (!uint.TryParse(RingBufferSize, out ringBufferSize))
            {
                errMsg.AppendFormat("Cannot convert {0} into a time limit in hours. ", RingBufferSize);
                hasErrors = true;
            }

            if (hasErrors)
            {
                DebugMethodContext.Output.AppendFormat("{1}{0}", Environment.NewLine, errMsg);
                return;
            }

            ActivateNetworkCaptureEx(UnitShortMac, networkAdapter, sizeInMb, TimeSpan.FromHours(timeInHours), ringBufferSize);
        }

        /// <summary>
        /// Starts one capture per matching unit with the given limits. unitShortMac is either an
        /// exact short MAC or "*" followed by a suffix, as resolved by GetExtensions.
        /// </summary>
        private void ActivateNetworkCaptureEx(string unitShortMac, PhysicalAddress networkAdapter, int sizeLimitInMB, TimeSpan timeLimit, uint ringBufferSize)
        {
            if (!m_isNetworkCaptureInitialized)
            {
                InitializeNetworkCapture();
            }

            var shortMac = unitShortMac.ToUpperInvariant();
            var matchingExtensions = GetExtensions(shortMac);
            // Null means the short MAC was malformed; GetExtensions has already written the error.
            if (matchingExtensions == null)
            {
                return;
            }

            if (matchingExtensions.Count == 0)
            {
                DebugMethodContext.Output.AppendFormat("*** WARNING: No units were found that match \"{1}\"{0}", Environment.NewLine, shortMac);
                return;
            }

            foreach (var extension in matchingExtensions)
            {
                if (extension == null)
                {
                    continue;
                }

                var physicalAddress = extension.DeviceExtensionDescriptor.PhysicalAddress;
                if (m_networkCapturedUnits.Contains(physicalAddress))
                {
                    DebugMethodContext.Output.AppendFormat("*** WARNING: Already capturing network traffic for unit \"{1}\"{0}", Environment.NewLine, physicalAddress);
                    return;
                }

                var captureConfig = new CaptureConfig();
                // Characters invalid in file names are replaced, so a MAC such as
                // "00:06:8E:12:34:56" gives the folder "00_06_8E_12_34_56" on Windows.
                var validFileName = MakeValidFileName(physicalAddress);

                captureConfig.OutputFolder = Path.Combine(m_networkCapturesFolder, validFileName);
                captureConfig.SizeLimit = FileSize.FromMegs(sizeLimitInMB);
                captureConfig.TimeLimit = timeLimit;
                captureConfig.RingBufferSize = ringBufferSize;
                captureConfig.InterfaceMACAddress = networkAdapter;
                // The filter is built from the unit's endpoint address, which limits the recording
                // to that unit's traffic.
                captureConfig.CaptureFilter = CaptureFilter.BuildAllFromIp(extension.EndPoint.Address);
                m_captureService.StartCapture(physicalAddress, captureConfig);

                DebugMethodContext.Output.AppendFormat("Capture activated{0}{0}{1}{0}", Environment.NewLine, PrintCaptureConfig(captureConfig, "    "));
                // The unit is tracked only after StartCapture returns, so a start that throws
                // leaves it untracked.
                m_networkCapturedUnits.Add(physicalAddress);
            }
        }

        public void DeactivateNetworkCapture(string UnitShortMac)
        {
            // Let the caller specify a "*" at the begining to cancel network captures of all units
            // having the desired shortMac suffix.
            bool deactivateAll = false;
            string shortMac = UnitShortMac;
            if (shortMac.StartsWith("*"))
            {
                deactivateAll = true;
            }
            else if (!Regex.IsMatch(shortMac, m_shortMacRegex, RegexOptions.IgnoreCase))
            {
                DebugMethodContext.Output.AppendFormat("*** ERROR: The Unit short MAC \"{1}\" is invalid{0}", Environment.NewLine, shortMac);
                return;
            }

            // The leading "*" is dropped. A lone "*" therefore gives an empty suffix that every
            // tracked unit ends with, which stops all captures.
            string queryStr = deactivateAll
                                ? shortMac.Substring(1, shortMac.Length - 1).ToUpperInvariant()
                                : shortMac.ToUpperInvariant();

            // Matches are copied into a new list first because the loop removes entries from
            // m_networkCapturedUnits, which cannot change while it is being enumerated.
            var matchingUnits = new List<string>(m_networkCapturedUnits.Cast<string>().Where(t => t.EndsWith(queryStr)));
            foreach (var unitMac in matchingUnits)
            {
                if (!m_networkCapturedUnits.Remove(unitMac))
                {
                    DebugMethodContext.Output.AppendFormat("No network capture is currently activated for unit with Short Mac \"{1}\"{0}", Environment.NewLine, unitMac);
                }
                else
                {
                    DebugMethodContext.Output.AppendFormat("Deactivating network capture for unit \"{1}\"{0}", Environment.NewLine, unitMac);
                    m_captureService.StopCapture(unitMac);
                }
            }
        }

        /// <summary>
        /// An invalid MAC stores null, which clears any earlier choice; BuildPhysicalAddress
        /// reports the error.
        /// </summary>
        public void FixNetworkAdapterForCapture(string NetworkAdapterMac)
        {
            m_fixedNetworkAdapterForCaptures = BuildPhysicalAddress(NetworkAdapterMac);

            if (m_fixedNetworkAdapterForCaptures != null)
            {
                DebugMethodContext.Output.AppendFormat("Successfully set default network adapter having MAC \"{1}\"{0}", Environment.NewLine, NetworkAdapterMac);
            }
        }

        public void PrintCurrentlyRunningNetworkCaptures()
        {
            if (m_networkCapturedUnits == null || m_networkCapturedUnits.Count == 0)
            {
                DebugMethodContext.Output.AppendFormat("No network capture are currently activated");
                return;
            }

            DebugMethodContext.Output.AppendFormat(string.Format("Network capture is activated for units having the following Short Macs{0}{0}", Environment.NewLine));
            foreach (var unitMac in m_networkCapturedUnits)
            {
                DebugMethodContext.Output.AppendFormat(string.Format("  * {1}{0}", Environment.NewLine, unitMac));
            }
        }

        /// <summary>
        /// Lists the local adapters, then the connected VertX units, giving the adapter MACs and
        /// unit short MACs that the capture commands take.
        /// </summary>
        public void PrintUnitsShortMacAddress()
        {
            DebugMethodContext.Output.AppendFormat("* The local network adapters are{0}{0}", Environment.NewLine);

            var networkAdaptersByMacAddress = new Dictionary<string, string>();
            // WMI supplies a friendly name per MAC. Adapters missing a name, MAC or PNP id are
            // left out, as are those whose PNP id starts with "ROOT". The first name seen for a
            // MAC is kept.
            using (var entries = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter").Get().GetEnumerator()){
                while (entries.MoveNext())
                {
                    var networkAdapter = (ManagementObject)entries.Current;

                    var networkAdapterName = networkAdapter["Name"] as string;
                    var networkAdapterMac = networkAdapter["MACAddress"] as string;
                    var networkAdapterId = networkAdapter["PNPDeviceID"] as string;
                    if (!string.IsNullOrEmpty(networkAdapterName)
                        && !string.IsNullOrEmpty(networkAdapterMac)
                        && !string.IsNullOrEmpty(networkAdapterId)
                        && !networkAdapterId.StartsWith("ROOT")
                        && !networkAdaptersByMacAddress.ContainsKey(networkAdapterMac))
                    {
                        networkAdaptersByMacAddress[networkAdapterMac] = networkAdapterName;
                    }
                }
            }

            var networkAdapters = NetworkInterface.GetAllNetworkInterfaces();
            for (int i = 0; i < networkAdapters.Length; i++)
            {
                var adapter = networkAdapters[i];

                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }

                // Only adapters with at least six address bytes are shown, formatted as uppercase
                // hex pairs separated by colons.
                var physAddr = adapter.GetPhysicalAddress().GetAddressBytes();
                if (physAddr.Length >= 6)
                {
                    string strMac = string.Format("{0}:{1}:{2}:{3}:{4}:{5}",
                        physAddr[0].ToString("X2"), physAddr[1].ToString("X2"), physAddr[2].ToString("X2"),
                        physAddr[3].ToString("X2"), physAddr[4].ToString("X2"), physAddr[5].ToString("X2")
                    );

                    string strIP = "Unknown";
                    // The first IPv4 unicast address is shown, or "Unknown" when the adapter has
                    // none.
                    var addrIp = adapter.GetIPProperties().UnicastAddresses
                                    .Where(addr => addr.Address.AddressFamily == AddressFamily.InterNetwork)
                                    .Select(addr => addr.Address);

                    if (addrIp.Any())
                    {
                        strIP = addrIp.First().ToString();
                    }

                    // The lookup is an exact string match, so an adapter is printed only when this
                    // formatting equals the MACAddress string WMI returned for it.
                    if (networkAdaptersByMacAddress.ContainsKey(strMac))
                    {
                        DebugMethodContext.Output.AppendFormat(string.Format("  ** Name= {1}{0}     IP= {2}{0}     MAC= {3}{0}",
                            Environment.NewLine, adapter.Name, strIP, strMac));

                        DebugMethodContext.Output.AppendLine("------------------------------------------------------");
                    }
                }
            }

            // Values is a snapshot, so Count and the loop below see the same set of units.
            var units = m_extensions.Values;
            if (units.Count == 0)
            {
                DebugMethodContext.Output.AppendFormat("{0}{0}* No VertX units are presently connected", Environment.NewLine);
                return;
            }

            DebugMethodContext.Output.AppendFormat("{0}{0}* The VertX units are{0}{0}", Environment.NewLine);
            foreach (Extension extension in units)
            {
                if (extension == null)
                    continue;

                Descriptor vertXDesc = extension.DeviceExtensionDescriptor as Descriptor;

                if (vertXDesc == null)
                    continue;

                DebugMethodContext.Output.AppendFormat("  ** Name= {1}{0}     Short MAC= {2}{0}", Environment.NewLine, vertXDesc.Nickname, vertXDesc.MacAddressShort);
                DebugMethodContext.Output.AppendLine("------------------------------------------------------");
            }
        }

        /// <summary>
        /// Escapes every invalid file-name character into one regex character class and replaces
        /// each occurrence with "_".
        /// </summary>
        private static string MakeValidFileName(string name)
        {
            string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            string invalidRegStr = string.Format(@"[{0}]", invalidChars);

            return Regex.Replace(name, invalidRegStr, "_");
        }

        /// <summary>
        /// TimeLimit is printed by component: 48 hours shows as "2 days, 0 hours, 0 minutes" and
        /// the default as "365 days, 0 hours, 0 minutes".
        /// </summary>
        private static string PrintCaptureConfig(CaptureConfig config, string margin)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("{0}Output filename={2}{1}", margin, Environment.NewLine, config.CurrentCaptureFile);
            sb.AppendFormat("{0}Size limit={2} MB{1}", margin, Environment.NewLine, config.SizeLimit.TotalMegs);
            sb.AppendFormat("{0}Time limit={2} days, {3} hours, {4} minutes{1}", margin, Environment.NewLine, config.TimeLimit.Days, config.TimeLimit.Hours, config.TimeLimit.Minutes);
            sb.AppendFormat("{0}Ring buffer size={2}{1}", margin, Environment.NewLine, config.RingBufferSize);
            sb.AppendFormat("{0}From local adapter {2}{1}", margin, Environment.NewLine, config.InterfaceMACAddress);
            sb.AppendFormat("{0}Capture filter \"{2}\"{1}", margin, Environment.NewLine, config.CaptureFilter.CaptureExpression);

            return sb.ToString();
        }

        /// <summary>
        /// Parses a colon- or dash-separated six-pair MAC into a six-byte PhysicalAddress. Invalid
        /// input writes an error and returns null.
        /// </summary>
        private static PhysicalAddress BuildPhysicalAddress(string networkAdapterMac)
        {
            if (!Regex.IsMatch(networkAdapterMac, m_macRegex, RegexOptions.IgnoreCase))
            {
                DebugMethodContext.Output.AppendFormat("*** ERROR: The Network Adapter MAC \"{1}\" is invalid{0}", Environment.NewLine, networkAdapterMac);
                return null;
            }

            var matches = Regex.Matches(networkAdapterMac, m_macRegex, RegexOptions.IgnoreCase);
            // The captures of group 1 hold the first five pairs in order, so k fills bytes 0 to 4;
            // group 2 supplies byte 5.
            var groupMatches = matches[0].Groups[1].Captures;

            var nativeFormatAdapterMac = new byte[6];
            for (int k = 0; k < 5; k++)
            {
                nativeFormatAdapterMac[k] = (byte)int.Parse(groupMatches[k].Value, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }

            var lastByte = matches[0].Groups[2].Value;
            nativeFormatAdapterMac[5] = (byte)int.Parse(lastByte, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);

            return new PhysicalAddress(nativeFormatAdapterMac);
        }

        /// <summary>
        /// Resolves a unit pattern to registered extensions. A plain short MAC must match
        /// m_shortMacRegex and yields at most one unit. "*" plus a suffix yields every unit whose
        /// descriptor short MAC ends with that suffix, compared in upper case: "*34:56" matches
        /// "12:34:56", and "*" alone matches every unit that has a short MAC. Returns null only for
        /// a malformed plain short MAC.
        /// </summary>
        private List<Extension> GetExtensions(string shortMac)
        {
            bool allMatching = false;
            if (shortMac.StartsWith("*"))
            {
                allMatching = true;
            }
            else if (!Regex.IsMatch(shortMac, m_shortMacRegex, RegexOptions.IgnoreCase))
            {
                DebugMethodContext.Output.AppendFormat("*** ERROR: The Unit short MAC \"{1}\" is invalid{0}", Environment.NewLine, shortMac);
                return null;
            }

            var result = new List<Extension>();
            if (!allMatching)
            {
                var matchingExtension = (Extension)GetExtension(shortMac);
                if (matchingExtension != null)
                {
                    result.Add(matchingExtension);
                }
            }
            else
            {
                var matchingWithEnding = shortMac.Substring(1, shortMac.Length - 1).ToUpperInvariant();
                foreach(var value in m_extensions.Values)
                {
                    if (value == null)
                    {
                        continue;
                    }
                    var extensionDescriptor = value.DeviceExtensionDescriptor as Descriptor;
                    if (extensionDescriptor != null)
                    {
                        var ext = extensionDescriptor.MacAddressShort;
                        if (ext != null && ext.ToUpper().EndsWith(matchingWithEnding))
                        {
                            result.Add(value);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the capture service and tracking list if they are missing, and picks the output
        /// folder. That folder is Logs\NetworkCaptures under the application base directory, or the
        /// executing assembly's folder when that directory cannot be created.
        /// </summary>
        private void InitializeNetworkCapture()
        {
            try
            {
                if (m_captureService == null)
                {
                    m_captureService = new CaptureService();
                }

                if (m_networkCapturedUnits == null)
                {
                    m_networkCapturedUnits = new List<string>();
                }

                var logDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Logs\NetworkCaptures\");
                // Creation errors are swallowed here; the existence check below decides whether
                // the fallback is used.
                try
                {
                    if (!Directory.Exists(logDirectory))
                    {
                        Directory.CreateDirectory(logDirectory);
                    }
                }
                catch
                {
                }

                if (!Directory.Exists(logDirectory))
                {
                    logDirectory = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                }

                m_networkCapturesFolder = logDirectory;
            }
            catch (Exception ex)
            {
                // Wraps any failure so callers see one initialization error with the cause inside.
                throw new Exception("Network Capture Initialization failed.", ex);
            }
            finally
            {
                // Set in finally, so a failed initialization is not retried by later activations.
                m_isNetworkCaptureInitialized = true;
            }
        }

    }
}
