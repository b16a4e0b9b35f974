/*
 * Keeps the process-wide list of registered unit extensions and turns their trace events into
 * entries of one class logger, each prefixed with a short MAC. The public commands are diagnostics
 * for a web console: they parse their text arguments, find the extension whose short MAC ends with
 * the given text, call it, and write the outcome to Logger.Output instead of returning it. Most
 * lookups run under m_oLock, so the list does not change while a command uses it. Network captures
 * are set up lazily on the first activation and tracked by unit address until deactivated. Unit
 * log files are fetched over the extension's file transfer client into a time-stamped folder.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Network.NetworkCapture;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using Extension = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.ExtensionBase;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX;
using Logger = Lantedor.Diagnostics.Logging.DebugMethodContext;
using Lantedor.Sentinel.DeviceExtension.VertX.Api;

namespace Lantedor.Sentinel.DeviceExtension.VertX
{
    /// <summary>
    /// This class is the manager for the device extension.
    /// </summary>
    public sealed class ExtensionManager : AccessControl.Extensions.HID.VertX.DataModel.Extension.IWebConsoleCommandProvider
    {
        #region Attributes

        /// <summary>
        /// Root for fetched files, copied from the configuration path in the constructor; the write
        /// test and the clean command work on the same folder.
        /// </summary>
        private string m_vertXConfigurationFolder;
        /// <summary>
        /// Guards m_lstExtensions in registration and in most commands.
        /// </summary>
        private readonly object m_oLock = new object();
        private readonly List<Extension> m_lstExtensions = new List<Extension>();
        private readonly ILogger m_oLogger;
        /// <summary>
        /// Names of the log files fetched from the unit's /var/log folder.
        /// </summary>
        private readonly string[] m_varLogMessagesFiles = new[] { "messages", "messages.old", "messages.0" };

        #endregion

        #region Constructor

        /// <summary>
        /// Private: the single instance below is the only one.
        /// </summary>
        private ExtensionManager()
        {
            m_oLogger = EtwLog.LogManager.GetClassLogger<VertXLogger>(typeof(ExtensionManager), VertXLogger.Log);
            m_vertXConfigurationFolder = ConfigAndLogsFolder;
        }

        #endregion

        #region Public methods

        #region Registering/Unregistering methods

        /// <summary>
        /// Register the specified extension to the manager.
        /// </summary>
        /// <remarks>
        /// It will also register the traces callback.
        /// </remarks>
        /// <param name="oExtension">
        ///     The extension to register.
        /// </param>
        public void RegisterExtension(Extension oExtension)
        {
            lock (m_oLock)
            {
                // A duplicate registration is ignored, so the trace handler is never attached
                // twice to the same extension.
                if (!m_lstExtensions.Contains(oExtension))
                {
                    m_lstExtensions.Add(oExtension);
                    oExtension.Trace += OnExtensionTrace;
                    // The log prefix is the last eight characters of the serial number,
                    // lower-cased.
                    var shortMac = GetShortMac(oExtension.DeviceExtensionDescriptor.SerialNumber);
                    OnExtensionTrace(shortMac, $"Registering to ExtensionManager (Hash:{oExtension.GetHashCode()})", LogSeverity.Information);
                }
            }
        }

        /// <summary>
        /// Unregister the specified extension to the manager
        /// </summary>
        /// <remarks>
        /// It will also unregister the traces callback.
        /// </remarks>
        /// <param name="oExtension">
        ///     The extension to unregister.
        /// </param>
        public void UnregisterExtension(Extension oExtension)
        {
            lock (m_oLock)
            {
                // Remove returns false for an extension that was never registered, in which case
                // nothing is logged or detached.
                if (m_lstExtensions.Remove(oExtension))
                {
                    var shortMac = GetShortMac(oExtension.DeviceExtensionDescriptor.SerialNumber);
                    OnExtensionTrace(shortMac, $"Unregistering from ExtensionManager (Hash:{oExtension.GetHashCode()})", LogSeverity.Information);
                    oExtension.Trace -= OnExtensionTrace;
                }
            }
        }

        private static string GetShortMac(string sMac)
        {
            // "AA:BB:CC:DD:EE:FF" becomes "dd:ee:ff"; a value of eight characters or fewer is only
            // lower-cased, and null stays null.
            if (sMac != null && sMac.Length > 8)
            {
                return sMac.Substring(sMac.Length - 8).ToLower();
            }
            return sMac?.ToLower();
        }

        #endregion

        #region Trace method(s)

        public void Trace(string mac, params object[] message)
        {
            // Same trim as GetShortMac, but without lower-casing.
            if (mac != null && mac.Length > 8)
            {
                mac = mac.Substring(mac.Length - 8);
            }
            var sb = new StringBuilder();
            // Debug unless an argument names a severity; when several do, the last one wins.
            var severity = LogSeverity.Debug;
            // Any exception while formatting is swallowed, and whatever text was built so far is
            // still logged.
            try
            {
                if (message != null)
                {
                    foreach (var o in message)
                    {
                        if (o == null)
                        {
                            sb.Append("null ");
                        }
                        else
                        {
                            // TraceLevel and LogSeverity arguments set the severity and are left
                            // out of the text; every other argument is appended with a trailing
                            // space, null as "null". So ("Door", 3, TraceLevel.Warning) logs "Door
                            // 3 " at Warning.
                            if (o is TraceLevel)
                            {
                                switch ((TraceLevel)o)
                                {
                                    case TraceLevel.Error:
                                        severity = LogSeverity.Error;
                                        break;
                                    case TraceLevel.Info:
                                        severity = LogSeverity.Information;
                                        break;
                                    case TraceLevel.Off:
                                        severity = LogSeverity.Off;
                                        break;
                                    case TraceLevel.Verbose:
                                        severity = LogSeverity.Information | LogSeverity.Warning | LogSeverity.Error | LogSeverity.Fatal;
                                        break;
                                    case TraceLevel.Warning:
                                        severity = LogSeverity.Warning;
                                        break;
                                    // Values outside the named TraceLevel members map to
                                    // Performance.
                                    default:
                                        severity = LogSeverity.Performance;
                                        break;
                                }
                            }
                            else if (o is LogSeverity)
                            {
                                severity = (LogSeverity)o;
                            }
                            else
                            {
                                sb.Append(o.ToString());
                                sb.Append(" ");
                            }
                        }
                    }
                }
            }
            catch { }

            OnExtensionTrace(mac, sb.ToString(), severity);
        }
        #endregion

        #region Command methods

        /// <summary>
        /// Diagnostic command: Send a command to vertx
        /// </summary>
        public void SendCommandToVertX(string shortMac, string cmdCode, string message, string expectedResponseCode)
        {
            int sendCmdCode = 0;
            int expectedResponse = 0;
            // Both codes must parse as integers before the unit is looked up.
            if (!int.TryParse(cmdCode, out sendCmdCode))
            {
                Logger.Output.Append("Invalid parameter [cmdCode]\r\n");
                return;
            }
            if (!int.TryParse(expectedResponseCode, out expectedResponse))
            {
                Logger.Output.Append("Invalid parameter [expectedResponseCode]\r\n");
                return;
            }

            lock (m_oLock)
            {
                // The lookup and the command run under the lock, so the unit cannot be
                // unregistered while the command waits for its answer.
                var extension = GetExtension(shortMac);
                if (extension == null)
                {
                    Logger.Output.Append("Unable to retrieve the Extension. Possible cause: invalid short Mac address or unit not connected.");
                    return;
                }

                Logger.Output.Append("Sending command to unit\r\n");
                Logger.Output.Append($"     - Mac:                  {shortMac}\r\n");
                Logger.Output.Append($"     - cmdCode:              {cmdCode}\r\n");
                Logger.Output.Append($"     - message:              {message}\r\n");
                Logger.Output.Append($"     - expectedResponseCode: {expectedResponseCode}\r\n");
                // The extension's wrapper must be a VertXApiWrapper, or the cast throws; the value
                // printed is the command's result field, -1 when no answer came.
                var result = ((VertXApiWrapper)extension.VertXWrapper).SendCommandToVertX(sendCmdCode, message,
                    expectedResponse);
                Logger.Output.Append($"\r\nReturn value:\r\n     - [{result}]\r\n");
            }
        }

        /// <summary>
        /// Set output function to test device
        /// </summary>
        public void SetCommandOutputFunction(string sShortMac, int target, int functionCode, int state)
        {
            // Stays -1 when no extension matches the short MAC.
            int commandResult = -1;
            lock (m_oLock)
            {
                var extension = GetExtension(sShortMac);
                if (extension != null)
                {
                    commandResult = extension.SetCommandOutputFunction(target, functionCode, state);
                }
            }
            Logger.Output.Append("Command output sent. Result: " + commandResult);
        }

        /// <summary>
        /// Activates all traces of this logger.
        /// </summary>
        public void TraceAll()
        {
            // Subscribes every severity to the logger named after this class.
            Logger.SubscribeLogger(LogSeverity.Fatal |
                                   LogSeverity.Error |
                                   LogSeverity.Warning |
                                   LogSeverity.Information |
                                   LogSeverity.Performance |
                                   LogSeverity.Debug, m_oLogger.FullName);
            Logger.Output.Append("All traces activated");
        }

        /// <summary>
        /// Deactivates all traces of this logger.
        /// </summary>
        public void TraceNone()
        {
            Logger.UnsubscribeLogger(LogSeverity.Fatal |
                                     LogSeverity.Error |
                                     LogSeverity.Warning |
                                     LogSeverity.Information |
                                     LogSeverity.Performance |
                                     LogSeverity.Debug, m_oLogger.FullName);
            Logger.Output.Append("All traces deactivated");
        }

        /// <summary>
        /// Returns the local date and Unit UTC.
        /// </summary>
        public void Time(string sShortMac)
        {
            lock (m_oLock)
            {
                var oExtension = GetExtension(sShortMac);
                if (oExtension != null)
                {
                    // GetTime returns DateTime.MinValue when the unit does not answer, which
                    // selects the error branch below.
                    var dtUnitTime = oExtension.VertXWrapper.GetTime();
                    if (dtUnitTime != DateTime.MinValue)
                    {
                        var dtLocalTime = DateTime.UtcNow;
                        // Host UTC minus unit time: positive when the unit's clock is behind, so a
                        // unit at 10:00:00 against a host at 10:00:05 shows 5 sec.
                        var tsDrift = dtLocalTime - dtUnitTime;
                        Logger.Output.AppendLine();
                        Logger.Output.AppendFormat("   Unit  time={0} {1}\r\n", dtUnitTime.ToShortDateString(), dtUnitTime.ToLongTimeString());
                        Logger.Output.AppendFormat("   Local time={0} {1}\r\n", dtLocalTime.ToShortDateString(), dtLocalTime.ToLongTimeString());
                        Logger.Output.AppendFormat("   Drift time={0} sec.\r\n", tsDrift.TotalSeconds);
                        Logger.Output.AppendLine();
                    }
                    else
                    {
                        Logger.Output.AppendLine("Error retriving time from unit.");
                    }
                }
                else
                {
                    Logger.Output.AppendLine("Unit not found.");
                }
            }
        }

        /// <summary>
        /// Shows the event mappings of the VertX unit
        /// </summary>
        public void ShowEventsMapping(string shortMac)
        {
            lock (m_oLock)
            {
                var extension = GetExtension(shortMac) as Extension;
                if (extension == null)
                {
                    Logger.Output.Append("Unable to retrieve the Extension. Possible cause: invalid short Mac address or unit not connected.");
                    return;
                }
                Logger.Output.AppendLine("Event mappings of VertX with short MAC address : " + shortMac);
                // The extension writes the mappings itself, after this header line.
                extension.DebugOutputEventMapping();
            }
        }

        private void OnExtensionTrace(string macAddress, string message, LogSeverity logSeverity)
        {
            // Empty messages are dropped and a missing MAC is shown as "**:**:**", giving lines
            // such as " <dd:ee:ff>  text".
            if (string.IsNullOrEmpty(message)) return;
            macAddress = string.IsNullOrEmpty(macAddress) ? "**:**:**" : macAddress;
            message = string.Format(" <{0}>  {1}", macAddress, message);

            // Each severity is written only when the logger has it enabled; any value not listed,
            // such as Off, writes nothing.
            switch (logSeverity)
            {
                case LogSeverity.Debug:
                    if (m_oLogger.IsDebugEnabled)
                        m_oLogger.TraceDebug(message);
                    break;
                case LogSeverity.Performance:
                    if (m_oLogger.IsPerformanceEnabled)
                        m_oLogger.TracePerformance(message);
                    break;
                case LogSeverity.Information:
                    if (m_oLogger.IsInformationEnabled)
                        m_oLogger.TraceInformation(message);
                    break;
                case LogSeverity.Warning:
                    if (m_oLogger.IsWarningEnabled)
                        m_oLogger.TraceWarning(message);
                    break;
                case LogSeverity.Error:
                    if (m_oLogger.IsErrorEnabled)
                        m_oLogger.TraceError(message);
                    break;
                case LogSeverity.Fatal:
                    if (m_oLogger.IsFatalEnabled)
                        m_oLogger.TraceFatal(message);
                    break;
                default:
                    return;
            }

        }


        /// <summary>
        /// Return the vertx configuration currently being used.
        /// </summary>
        public void ShowVertxConfiguration()
        {
            var vertXConfig = VertXConfiguration.Config;
            // The configuration renders its own text; nothing is read from the units.
            var output = vertXConfig.GetConfiguration();
            Logger.Output.AppendLine(output);
        }

        /// <summary>
        /// Creates the vertx configuration file
        /// </summary>
        public void MakeVertxConfigurationFile()
        {
            var vertxConfigXml = VertXConfiguration.Config.MakeFile();
            // Both paths are relative to the process's current directory.
            var vertxConfigFilePath = Environment.CurrentDirectory + "\\ConfigurationFiles\\VertxConfig.gconfig";
            var oldVertxConfigFilePath = Environment.CurrentDirectory + "\\VertxConfig.gconfig";
            var filePath = string.Empty;
            // The file under ConfigurationFiles wins; the older location is used only when it
            // alone exists, and when neither exists the new location is created. StreamWriter
            // overwrites an existing file and throws when the ConfigurationFiles folder itself is
            // missing.
            if (File.Exists(vertxConfigFilePath))
            {
                filePath = vertxConfigFilePath;
            }
            else if (File.Exists(oldVertxConfigFilePath))
            {
                filePath = oldVertxConfigFilePath;
            }
            else
            {
                filePath = vertxConfigFilePath;
            }
            
            // The folder is reported before the write, so it is shown even if writing then fails.
            Logger.Output.AppendLine("File was saved in " + Path.GetDirectoryName(filePath));
            using (var outputFile = new StreamWriter(filePath))
            {
                outputFile.WriteLine(vertxConfigXml);
            }
        }

        /// <summary>
        /// Push all EEPROM values from db to a particular unit.
        /// </summary>
        /// <param name="Mac">Unit mac address</param>
        public void PushEEPROMFromDbToUnit(string Mac)
        {
            lock (m_oLock)
            {
                Extension extension = GetExtension(Mac) as Extension;
                if (extension == null)
                {
                    Logger.Output.AppendLine("No Unit with the mac address \"" + Mac + "\" could be found.");
                    return;
                }
                Logger.Output.AppendLine("Pushing EEPROM values from the database to the unit with the mac address \"" + Mac + "\"");
                // Failures are written to the console output instead of reaching the caller.
                try
                {
                    extension.PushAllEEPROMValues();
                    Logger.Output.AppendLine("Done.");
                }
                catch (Exception ex)
                {
                    Logger.Output.AppendLine(string.Format("Something wrong happened: {0}",ex));
                }
            }
        }


        /// <summary>
        /// Clear EEPROM cache file associate with a particular unit.
        /// </summary>
        /// <param name="Mac">Mac address</param>
        public void ClearEEPROMCacheFileForUnit(string Mac)
        {
            lock (m_oLock)
            {
                Extension extension = GetExtension(Mac) as Extension;
                if (extension == null)
                {
                    Logger.Output.AppendLine("No Unit with the mac address \"" + Mac + "\" could be found.");
                    return;
                }
                Logger.Output.AppendLine("Clearing the EEPROM cache for the unit with the mac address \"" + Mac + "\"");
                try
                {
                    // Same pattern as the EEPROM push: an exception goes to the output.
                    extension.ClearEEPROMCache();
                    Logger.Output.AppendLine("Done.");
                }
                catch (Exception ex) { Logger.Output.AppendLine(string.Format("Something wrong happened: {0}", ex)); }
            }
        }
        

        /// <summary>
        /// List all extensions that are currently registered (connected) with the manager.
        /// </summary>
        public void ListAllExtensions()
        {
            lock (m_oLock)
            {
                foreach (var extension in m_lstExtensions)
                {
                    // Only extensions with a VertX descriptor and a short MAC are listed, each
                    // with its hash code, the same value logged at registration.
                    if (extension != null)
                    {
                        if (extension.DeviceExtensionDescriptor is AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor descriptor)
                        {
                            if (descriptor.MacAddressShort != null)
                            {
                                Logger.Output.AppendFormat(" <{0}>  {1}\r\n", descriptor.MacAddressShort,
                                    "Hash: " + extension.GetHashCode());
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Engages or releases the lockdown on the units whose guids are listed, separated by ';'.
        /// </summary>
        public void Lockdown(bool activate, bool onlyIfDifferent, string units)
        {
            // Empty entries from doubled or trailing separators are skipped.
            var unitsLists = units.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            var msg = new StringBuilder();
            // Each entry must be a Guid string; a malformed one makes the Guid constructor throw
            // FormatException, which ends the whole call with no output.
            foreach (var unitId in unitsLists)
            {
                //transform [0-F]+(-[0-F]+)+ to guid
                System.Guid g = new System.Guid(unitId);
                Extension e = null;
                // The lookup and the lockdown run under the lock, so other commands wait while a
                // unit answers.
                lock (m_oLock)
                {
                    //get unit hosting the gid
                    foreach (var unit in m_lstExtensions)
                    {
                        if (unit.UnitGuid == g)
                        {
                            e = unit;
                            break;
                        }
                    }
                    if (e != null)  //engage lockdown on unit
                    {
                        // Blocks on the task's result. The reply lists each unit as 32 hex digits
                        // with a prefix: '+' the call returned true, '/' it returned false, '-' no
                        // registered unit has that guid; it ends with "--END--", as in
                        // "+<guid>;-<guid>;--END--".
                        if (e.EngageLockdownAsync(activate, onlyIfDifferent).Result)
                        {
                            msg.AppendFormat("+{0};", g.ToString("N"));
                        }
                        else
                        {
                            msg.AppendFormat("/{0};", g.ToString("N"));
                        }
                    }
                    else  //did not find the unit in the list
                    {
                        msg.AppendFormat("-{0};", g.ToString("N"));
                    }
                }
            }
            msg.Append("--END--");
            Logger.Output.AppendLine(msg.ToString());
        }
        #endregion

        public void FixNetworkAdapterForCapture(string NetworkAdapterMac)
        {
            // An invalid MAC logs an error and stores null, clearing any adapter fixed earlier.
            m_fixedNetworkAdapterForCaptures = BuildPhysicalAddress(NetworkAdapterMac);
            if (m_fixedNetworkAdapterForCaptures != null)
            {
                Logger.Output.AppendFormat("Successfully set default network adapter having MAC \"{1}\"{0}", Environment.NewLine, NetworkAdapterMac);
            }

        }

        public void ActivateNetworkCapture(string UnitShortMac, string NetworkAdapterMac)
        {
            var networkAdapter = BuildPhysicalAddress(NetworkAdapterMac);
            // Uses the default limits: 10 MB files, 365 days and a ring buffer of 100.
            ActivateNetworkCaptureEx(UnitShortMac, networkAdapter, m_defaultNetworkCaptureFileSizeInMb, m_defaultNetworkCaptureDuration, m_defaultNetworkCaptureRingBufferSize);
        }

        public void ActivateNetworkCapture(string UnitShortMac)
        {
            // This overload needs an adapter fixed beforehand through FixNetworkAdapterForCapture.
            if (m_fixedNetworkAdapterForCaptures == null)
            {
                Logger.Output.AppendFormat("*** ERROR: No default network adapter has been selected{0}", Environment.NewLine);
                return;
            }
            ActivateNetworkCaptureEx(UnitShortMac, m_fixedNetworkAdapterForCaptures, m_defaultNetworkCaptureFileSizeInMb, TimeSpan.FromDays(365), m_defaultNetworkCaptureRingBufferSize);
        }

        public void ActivateNetworkCaptureEx(string UnitShortMac, string NetworkAdapterMac, string SizeLimitInMB, string TimeLimitInHours, string RingBufferSize)
        {
            var networkAdapter = BuildPhysicalAddress(NetworkAdapterMac);

            var strBuilder = new StringBuilder("*** ERROR: ");
            var bError = false;
            // All three limits are parsed and every bad one is named in a single error line, so
            // ("x", "1", "y") reports both the size and the ring buffer.
            if (!int.TryParse(SizeLimitInMB, out var iSizeLimitInMB))
            {
                strBuilder.AppendFormat("Cannot convert {0} into a size limit in megabytes. ", SizeLimitInMB);
                bError = true;
            }

            if (!int.TryParse(TimeLimitInHours, out var iTimeLimitInHours))
            {
                strBuilder.AppendFormat("Cannot convert {0} into a time limit in hours. ", TimeLimitInHours);
                bError = true;
            }

            if (!uint.TryParse(RingBufferSize, out var uiRingBufferSize))
            {
                strBuilder.AppendFormat("Cannot convert {0} into a ring buffer size. ", RingBufferSize);
                bError = true;
            }

            if (!bError)
            {
                // Hours become a TimeSpan for the capture's time limit.
                ActivateNetworkCaptureEx(UnitShortMac, networkAdapter, iSizeLimitInMB, TimeSpan.FromHours(iTimeLimitInHours), uiRingBufferSize);
                return;
            }
            Logger.Output.AppendFormat("{1}{0}", Environment.NewLine, strBuilder);
        }


        public void DeactivateNetworkCapture(string UnitShortMac)
        {
            var bDeactivateNetworkCaptureForAllUnits = false;
            // A leading '*' means every captured unit whose address ends with the rest of the
            // text; otherwise the text must be a full short MAC such as "DD:EE:FF" or "DD-EE-FF".
            if (UnitShortMac.StartsWith("*"))
            {
                bDeactivateNetworkCaptureForAllUnits = true;
            }
            else if (!Regex.IsMatch(UnitShortMac, m_shortMacRegex, RegexOptions.IgnoreCase))
            {
                Logger.Output.AppendFormat("*** ERROR: The Unit short MAC \"{1}\" is invalid{0}", Environment.NewLine, UnitShortMac);
                return;
            }

            // No capture was ever started, so there is nothing to stop.
            if (m_networkCapturedUnits == null)
            {
                return;
            }

            // The query is upper-cased; "*EE:FF" matches any captured address ending in "EE:FF",
            // and a lone "*" matches all of them.
            var queryStr = bDeactivateNetworkCaptureForAllUnits ? UnitShortMac.Substring(1, UnitShortMac.Length - 1).ToUpperInvariant() : UnitShortMac.ToUpperInvariant();
            // Copied into a new list first because the loop removes from m_networkCapturedUnits.
            var capturedUnits = new List<string>(m_networkCapturedUnits.Cast<string>().Where(shortMac => shortMac.EndsWith(queryStr)));
            foreach (var deviceId in capturedUnits)
            {
                // Removal comes before StopCapture; an id already gone is reported and skipped.
                if (!m_networkCapturedUnits.Remove(deviceId))
                {
                    Logger.Output.AppendFormat("No network capture is currently activated for unit with Short Mac \"{1}\"{0}", Environment.NewLine, deviceId);
                    continue;
                }
                Logger.Output.AppendFormat("Deactivating network capture for unit \"{1}\"{0}", Environment.NewLine, deviceId);
                m_captureService.StopCapture(deviceId);
            }
        }

        public void PrintCurrentlyRunningNetworkCaptures()
        {
            if (m_networkCapturedUnits == null || m_networkCapturedUnits.Count == 0)
            {
                Logger.Output.AppendFormat("No network capture are currently activated");
                return;
            }
            Logger.Output.AppendFormat(string.Format("Network capture is activated for units having the following Short Macs{0}{0}", Environment.NewLine));
            foreach (var mac in m_networkCapturedUnits)
            {
                Logger.Output.AppendFormat(string.Format("  * {1}{0}", Environment.NewLine, mac));
            }
        }

        public void PrintUnitsShortMacAddress()
        {
            Logger.Output.AppendFormat("* The local network adapters are{0}{0}", Environment.NewLine);
            var namesDictionary = new Dictionary<string, string>();

            // Find out the name of local network adapter by looking at the PNPID
            var query = "SELECT * FROM Win32_NetworkAdapter";
            // WMI gives the adapters' friendly names keyed by their MAC text; adapters whose PNP
            // device id starts with ROOT are left out, and the first name seen for a MAC is kept.
            var searcher = new ManagementObjectSearcher(query);
            foreach (ManagementObject mo in searcher.Get())
            {
                var name = mo["Name"] as string;
                var macAddressStr = mo["MACAddress"] as string;
                var pnpDeviceId = mo["PNPDeviceID"] as string;
                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(macAddressStr) &&
                    !string.IsNullOrEmpty(pnpDeviceId) && !pnpDeviceId.StartsWith("ROOT") &&
                    !namesDictionary.ContainsKey(macAddressStr))
                {
                    namesDictionary[macAddressStr] = name;
                }
            }

            // Each non-loopback interface is listed only when its MAC, formatted below as
            // colon-separated upper-case hex, matches a key found above.
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    var bytes = adapter.GetPhysicalAddress().GetAddressBytes();
                    // Addresses shorter than six bytes are skipped.
                    if (bytes.Length >= 6)
                    {
                        var addressString = $"{bytes[0]:X2}:{bytes[1]:X2}:{bytes[2]:X2}:{bytes[3]:X2}:{bytes[4]:X2}:{bytes[5]:X2}";

                        var ipAddress = "Unknown";
                        // Only IPv4 unicast addresses count; the first one is shown, or "Unknown"
                        // when there is none.
                        var ipAddresses = adapter.GetIPProperties().UnicastAddresses.Where((addr) => addr.Address.AddressFamily == AddressFamily.InterNetwork).Select(addr => addr.Address);
                        if (ipAddresses.Any())
                        {
                            ipAddress = ipAddresses.First().ToString();
                        }

                        if (namesDictionary.ContainsKey(addressString))
                        {
                            Logger.Output.AppendFormat(string.Format("  ** Name= {1}{0}     IP= {2}{0}     MAC= {3}{0}", Environment.NewLine, adapter.Name, ipAddress, addressString));
                            Logger.Output.AppendLine("------------------------------------------------------");
                        }
                    }
                }
            }

            // When no extension is registered, only the adapter list is printed.
            if (m_lstExtensions.Count == 0)
            {
                Logger.Output.AppendFormat("{0}{0}* No VertX units are presently connected", Environment.NewLine);
                return;
            }

            Logger.Output.AppendFormat("{0}{0}* The VertX units are{0}{0}", Environment.NewLine);
            foreach (var extension in m_lstExtensions)
            {
                if (extension != null)
                {
                    if (extension.DeviceExtensionDescriptor is AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor descriptor)
                    {
                        Logger.Output.AppendFormat("  ** Name= {1}{0}     Short MAC= {2}{0}", Environment.NewLine, descriptor.Nickname, descriptor.MacAddressShort);
                        Logger.Output.AppendLine("------------------------------------------------------");
                    }
                }
            }
        }

        public void ResetDoorForced(string shortMac, int interfaceId, int door)
        {
            var extension = GetExtension(shortMac);
            if (extension == null)
            {
                Logger.Output.Append("Unable to retrieve the Extension. Possible cause: invalid short Mac address or unit not connected.");
                return;
            }

            foreach (var outputExtension in extension.OutputExtensions)
            {
                var descriptor = (AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.OutputDescriptor)outputExtension.Descriptor;
                // door picks the outputs: 1 the door-forced function, 2 the door-held-open
                // function, 3 both; only outputs on the given interface are touched.
                if (descriptor.InterfaceID == interfaceId && (((door == 1 || door == 3) && descriptor.FunctionCode == (int)AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes.V100FunctionCode.DoorForced)
                    || ((door == 2 || door == 3) && descriptor.FunctionCode == (int)AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes.V100FunctionCode.DoorHeldOpen)))
                {
                    // Turn off door forced alarm
                    int result = extension.SetCommandOutputFunction(interfaceId, descriptor.FunctionCode, 0);
                    // The output function is turned off and, only when that returned 0, on again;
                    // a non-zero result from either step is reported.
                    if (result == 0)
                    {
                        // Turn on (again)
                        result = extension.SetCommandOutputFunction(interfaceId, descriptor.FunctionCode, 1);
                        if (result == 0)
                        {
                            Logger.Output.AppendFormat("Reset door forced succeeded");
                        }
                        else
                        {
                            Logger.Output.AppendFormat("Reset door forced FAILED");
                        }
                    }
                    else
                    {
                        Logger.Output.AppendFormat("SetCommandOutput failed for interface [{0}] and door: [{1}]\r\n", interfaceId, (AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes.V100FunctionCode)descriptor.FunctionCode);
                    }
                }
            }
            
        }

        /// <summary>
        /// Request the credential dump of a vertx on unit by supplying the short mac address.
        /// </summary>
        /// <param name="ShortMac">Mac</param>
        public void DumpCardFile(string ShortMac)
        {
            // Accepts "aa:bb:cc" or "aabbcc" in any case. Neither pattern is anchored, so extra
            // text around the address still matches, and in the first form the whole input goes on
            // to the lookup.
            Match match = Regex.Match(ShortMac, "[0-9a-f]{2}:[0-9a-f]{2}:[0-9a-f]{2}", RegexOptions.IgnoreCase);
            if (!match.Success)
            {

                match = Regex.Match(ShortMac, "([0-9a-f][0-9a-f]){3}", RegexOptions.IgnoreCase);
                if (!match.Success)
                {
                    Logger.Output.AppendFormat("\"{0}\" is not a Mac address.",ShortMac);
                    return;
                }
                
                // The repeated group keeps one capture per pair, so "AABBCC" is rebuilt as
                // "AA:BB:CC".
                CaptureCollection captures = match.Groups[1].Captures;
                ShortMac = string.Format("{0}:{1}:{2}", captures[0], captures[1], captures[2]);

            }
            // A null result means no registered unit's short MAC ends with this text.
            Extension extension = (Extension)GetExtension(ShortMac);
            if (extension == null)
            {
                Logger.Output.AppendFormat("No such unit known by the Access Manager.");
                return;
            }

            // The extension performs the dump and returns the file it wrote.
            string result = extension.RequestDumpCardFile();
            Logger.Output.AppendFormat("Dump completed into file {0}", result);
        }

        public void GetVertXConfigAndEventsFiles(string shortMac, string webUser, string webPassword)
        {
            // Throws ArgumentException, ending the command, when the text does not reduce to six
            // characters.
            shortMac = FormatMac(shortMac);
            var extension = GetExtension(shortMac) as Extension;

            if (extension == null)
            {
                Logger.Output.AppendLine("*****************************************************************************************");
                Logger.Output.AppendLine("ERROR");
                Logger.Output.AppendLine();
                Logger.Output.AppendFormat("Unit with MAC: [{0}] could not be found\r\n", shortMac);
                Logger.Output.AppendLine("*****************************************************************************************");
                return;
            }

            // The unit's name, IP address and firmware version are printed before any file is
            // fetched.
            Logger.Output.AppendFormat("Retrieving information for unit: {0}, IP: {1}, Firmware: {2}\r\n", extension.ProxyUnit.Name, extension.HIDConnectionInfo.EndPoint.Address, extension.ProxyUnit.FirmwareVersion);
            Logger.Output.AppendLine();

            webUser = webUser ?? String.Empty;
            webPassword = webPassword ?? String.Empty;
            StringBuilder errors = null;

            var ipAddress = extension.HIDConnectionInfo.EndPoint.Address;
            var fileTransferPort = extension.HIDConnectionInfo.EndPoint.Port;
            var userName = extension.ProxyUnit.Username;
            // A missing unit password becomes an empty string before the file transfer client is
            // built.
            var password = extension.ProxyUnit.Password?.ToUnsecureString() ?? "";

            var fileTransferClient = extension.GetFileTransferClient(ipAddress, fileTransferPort, userName, password);

            // The callee always assigns errors, even when it returns early.
            string filesRetrieved = GetVertXConfigAndLogFiles(shortMac, ipAddress, webUser, webPassword, fileTransferClient, out errors);

            Logger.Output.AppendLine("Configuration and event files available here:");
            Logger.Output.AppendLine("\t" + filesRetrieved);
            if (errors.Length > 0)
            {
                Logger.Output.AppendFormat("\r\n\r\n*** Some errros were encountered ***\r\n\r\n{0}\r\n\r\n", errors.ToString());
            }
        }

        internal string GetVertXConfigAndLogFiles(string macAddress, IPAddress ipAddress, string user, string password,
            IFileTransferClient fileTransferClient,
            out StringBuilder errors)
        {
            errors = new StringBuilder();

            // No write access to the configuration folder, including when the folder does not
            // exist, ends here with no files.
            if (!TestWriteAccess())
            {
                errors.AppendLine(String.Format("No write access to {0}", m_vertXConfigurationFolder));
                return "NO FILES CREATED";
            }
            try
            {
                // Folder layout: the configuration root, then the MAC in path form, then the local
                // time as yyyyMMdd_HHmmss, so each run gets its own folder.
                macAddress = VertXFileLocation.ConvertMacAddressToValidPathFormat(macAddress);
                string folderPath = Path.Combine(m_vertXConfigurationFolder, macAddress);
                folderPath = Path.Combine(folderPath, DateTime.Now.ToString("yyyyMMdd_HHmmss"));

                // Log files are fetched only when the configuration asks for it; otherwise the
                // path is returned although nothing was created under it.
                if (VertXConfiguration.Config.FetchVarLogMessagesOnConnect)
                {
                    // Get the var log files
                    GetFiles(fileTransferClient, Path.Combine(folderPath, "VarLogMessages"), "/var/log", m_varLogMessagesFiles, errors);
                }
                // Individual download failures are in errors; the folder is returned all the same.
                return folderPath;
            }

            catch (Exception ex)
            {
                // Any other exception is recorded in errors, and the same marker as the
                // write-access failure is returned.
                errors.AppendLine("*****************************************************************************************");
                errors.AppendLine("ERROR\r\n");
                errors.AppendLine();
                errors.AppendLine(ex.ToString());
                errors.AppendLine("*****************************************************************************************");
                return "NO FILES CREATED";
            }
        }

        /// <summary>
        /// Deletes the folder containing VertX configuration files.
        /// </summary>
        /// <param name="confirm">
        /// True means that the folder will be deleted. False means nothing will happen.
        /// </param>
        public void CleanVertXConfigurationFolder(bool confirm)
        {
            // Nothing is deleted unless confirm is true.
            if (!confirm)
            {
                Logger.Output.AppendLine(m_vertXConfigurationFolder + " was not deleted.");
                return;
            }
            try
            {
                // Deletes the whole folder recursively; a folder that is already missing is
                // ignored without any message.
                Directory.Delete(m_vertXConfigurationFolder, true);
                Logger.Output.AppendLine(m_vertXConfigurationFolder + " was deleted successfully.");
            }
            catch (DirectoryNotFoundException)
            {

            }
            catch (Exception ex)
            {
                Logger.Output.AppendLine("Error trying to delete " + m_vertXConfigurationFolder + "\r\n\r\n" + ex.ToString());
            }
        }

        string FormatMac(string shortMac)
        {
            // The conversion must yield exactly six characters, which are then paired with colons,
            // so "AABBCC" becomes "AA:BB:CC".
            var acceptedShortMac = VertXFileLocation.ConvertMacAddressToValidPathFormat(shortMac);

            if (acceptedShortMac.Length != 6)
            {
                throw new ArgumentException("Invalid shortMac value.");
            }

            return $"{acceptedShortMac[0]}{acceptedShortMac[1]}:{acceptedShortMac[2]}{acceptedShortMac[3]}:{acceptedShortMac[4]}{acceptedShortMac[5]}";
        }


        void GetFiles(IFileTransferClient fileTransferClient, string localStorageRootPath, string remotePath,
            IEnumerable<string> files, StringBuilder errors)
        {
            // The local folder is created, with any missing parents, before the first download.
            if (!Directory.Exists(localStorageRootPath))
            {
                Directory.CreateDirectory(localStorageRootPath);
            }
            foreach (var file in files)
            {
                // Remote paths are joined with '/', as in "/var/log/messages", while local paths
                // use the platform separator.
                var remoteFolder = $"{remotePath}/{file}";
                var localFile = Path.Combine(localStorageRootPath, file);
                // Each file is tried on its own: a failure is recorded in errors and the next file
                // is still fetched.
                try
                {
                    fileTransferClient.Download(remoteFolder, localFile);
                }
                catch (Exception ex)
                {
                    errors.AppendFormat("Error trying to download file: {0}\r\n{1}\r\n", remoteFolder, ex);
                }
            }
        }

        #region Test Communications

        /// <summary>
        /// Test access to the Unit for various protocols
        /// </summary>
        public void TestUnitNetworkAccess(string ipAddress)
        {
            try
            {
                // A malformed address throws here and is reported by the outer catch before any
                // test runs.
                IPAddress ipA = IPAddress.Parse(ipAddress);


                using (Ping ping = new Ping())
                {
                    Logger.Output.AppendLine("-----------------------------------------------------------------------------------");
                    Logger.Output.AppendLine("Pinging IP: " + ipA.ToString());
                    // A single ping; its status and round-trip time are printed whatever the
                    // outcome.
                    PingReply pingReply = ping.Send(ipA);
                    Logger.Output.AppendFormat("Ping reply status: {0}, {1}ms\r\n", pingReply.Status, pingReply.RoundtripTime);
                    Logger.Output.AppendLine();
                    Logger.Output.AppendLine();

                }

                IPEndPoint ipEndPoint = null;

                // Telnet
                int port = VertXConfiguration.Config.TelnetPort;
                Logger.Output.AppendLine("-----------------------------------------------------------------------------------");
                Logger.Output.AppendLine("Testing telnet connection on port: " + port.ToString());
                // Each port is tested with a plain blocking TCP connect. Only a SocketException is
                // caught per test, so one closed port does not stop the tests that follow.
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    ipEndPoint = new IPEndPoint(ipA, port);

                    try
                    {
                        socket.Connect(ipEndPoint);
                        Logger.Output.AppendLine("Telnet connection succeeded.");
                    }
                    catch (SocketException ex)
                    {
                        Logger.Output.AppendLine("Telnet connection failed.\r\n" + ex.Message);
                    }


                    Logger.Output.AppendLine();
                    Logger.Output.AppendLine();
                }

                // SSH
                port = 22;
                Logger.Output.AppendLine("-----------------------------------------------------------------------------------");
                Logger.Output.AppendLine("Testing SSH connection on port: " + port.ToString());
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    ipEndPoint = new IPEndPoint(ipA, port);

                    try
                    {
                        socket.Connect(ipEndPoint);
                        Logger.Output.AppendLine("SSH connection succeeded.");
                    }
                    catch (SocketException ex)
                    {
                        Logger.Output.AppendLine("SSH connection failed.\r\n" + ex.Message);
                    }

                    Logger.Output.AppendLine();
                    Logger.Output.AppendLine();
                }

                // FTP
                port = VertXConfiguration.Config.FTPPort;
                Logger.Output.AppendLine("-----------------------------------------------------------------------------------");
                Logger.Output.AppendLine("Testing FTP connection on port: " + port.ToString());
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    ipEndPoint = new IPEndPoint(ipA, port);

                    try
                    {
                        socket.Connect(ipEndPoint);
                        Logger.Output.AppendLine("FTP connection succeeded.");
                    }
                    catch (SocketException ex)
                    {
                        Logger.Output.AppendLine("FTP connection failed.\r\n" + ex.Message);
                    }

                    Logger.Output.AppendLine();
                    Logger.Output.AppendLine();
                }

                // VertX
                port = 4050;
                Logger.Output.AppendLine("-----------------------------------------------------------------------------------");
                Logger.Output.AppendLine("Testing VertX command TCP connection on port: " + port.ToString());
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    ipEndPoint = new IPEndPoint(ipA, port);


                    try
                    {
                        socket.Connect(ipEndPoint);
                        Logger.Output.AppendLine("VertX connection succeeded.");
                    }
                    catch (SocketException ex)
                    {
                        Logger.Output.AppendLine("VertX connection failed.\r\n" + ex.Message);
                    }

                    Logger.Output.AppendLine();
                    Logger.Output.AppendLine();
                }

            }
            catch (Exception ex)
            {
                // Any other exception ends the remaining tests and is printed in full.
                Logger.Output.AppendLine("*****************************************************************************************");
                Logger.Output.AppendLine("ERROR\r\n");
                Logger.Output.AppendLine();
                Logger.Output.AppendLine(ex.ToString());
                Logger.Output.AppendLine("*****************************************************************************************");
            }
        }

        /// <summary>
        /// Checks whether the current software has write access to the VertX configuration folder.
        /// </summary>
        public bool TestWriteAccess()
        {
            try
            {
                var folder = m_vertXConfigurationFolder;
                // A missing folder counts as no write access; the folder is not created here.
                if (Directory.Exists(folder))
                {
                    // Writes a small test file into the folder, overwriting it on each run; any
                    // exception is logged at information level and reported as false.
                    using (var w = File.CreateText(Path.Combine(folder, "FileWriteTest.txt")))
                    {
                        w.WriteLine(DateTime.Now.ToString());
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                m_oLogger.TraceInformation(String.Format("Error during FileCache root folder write access test: {0}", ex));
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Retrieves a refernce to the extension.
        /// </summary>
        /// <param name="sMac">
        ///     The mac of the device to seek.
        /// </param>
        /// <returns>
        ///     null if no extension is found. Otherwise, the reference of an extension having the specified mac.
        /// </returns>
        public ExtensionBase GetExtension(string sMac)
        {
            // Case-insensitive suffix match on each descriptor's short MAC: "EE:FF" matches a unit
            // at "DD:EE:FF". A short query can match several units, and the first registered one
            // is returned.
            foreach (var oExtension in m_lstExtensions)
            {
                if (oExtension != null)
                {
                    if (oExtension.DeviceExtensionDescriptor is AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor descriptor)
                    {
                        if (descriptor.MacAddressShort != null)
                        {
                            if (descriptor.MacAddressShort.ToUpper().EndsWith(sMac.ToUpper()))
                            {
                                return oExtension;
                            }
                        }
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Force the restart of the IO Linker with optional unit guid
        /// </summary>
        /// <param name="optionalUnitGuid">Unit Guid</param>
        public void ForceIOLinkerRestart(string optionalUnitGuid)
        {
            // Guid.Empty means every extension. Text that does not parse aborts the command, and
            // an explicitly empty guid also selects every extension.
            Guid unitGuid = Guid.Empty;
            
            //If there is a value, check if it is a valid Guid format
            if (!string.IsNullOrEmpty(optionalUnitGuid) && !Guid.TryParse(optionalUnitGuid, out unitGuid))
            {
                Logger.Output.AppendLine("Invalid argument, optionalUnitGuid is not a valid Guid");
                return;
            }

            //Restart for all extensions
            foreach (var extension in m_lstExtensions)
            {
                if (unitGuid != Guid.Empty)
                {
                    if (unitGuid == extension.UnitGuid)
                    {
                        extension.SetForceIOLinkerRestart();
                    }
                }
                else
                {
                    extension.SetForceIOLinkerRestart();
                }
            }
        }

        #region Network Capture

        private void InitializeNetworkCapture()
        {
            try
            {
                // The service and the list are created once and kept across calls.
                if (m_captureService == null)
                {
                    m_captureService = new CaptureService();
                }
                if (m_networkCapturedUnits == null)
                {
                    m_networkCapturedUnits = new List<string>();
                }
                // Builds the path of our logging directory and initiliaze if it does not exist
                var directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Logs\NetworkCaptures\");
                // Creating the log folder may fail; when it still does not exist afterwards,
                // captures go to the folder of the executing assembly instead.
                try
                {
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                }
                catch { }

                if (!Directory.Exists(directory))
                {
                    directory = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                }
                m_networkCapturesFolder = directory;
            }
            catch (Exception e)
            {
                // Wraps any other failure, so the caller sees a capture initialisation error.
                throw new Exception("Network Capture Initialization failed.", e);
            }
            finally
            {
                // Set in finally, so initialisation is attempted only once, even when it throws.
                m_isNetworkCaptureInitialized = true;
            }
        }

        private void ActivateNetworkCaptureEx(string unitShortMac, PhysicalAddress networkAdapter, int sizeLimitInMB, TimeSpan timeLimit, uint ringBufferSize)
        {
            if (!m_isNetworkCaptureInitialized)
            {
                InitializeNetworkCapture();
            }

            var shortMac = unitShortMac.ToUpperInvariant();
            // null means the text was invalid and has already been reported; an empty list means
            // it was valid but matched nothing.
            var extensions = GetExtensions(shortMac);
            if (extensions == null)
            {
                // An error have already been logged by GetExtensions.
                return;
            }
            if (extensions.Count == 0)
            {
                Logger.Output.AppendFormat("*** WARNING: No units were found that match \"{1}\"{0}", Environment.NewLine, shortMac);
                return;
            }
            foreach (var extension in extensions)
            {
                if (extension != null)
                {
                    // Captures are keyed by the descriptor's physical address, the same key
                    // DeactivateNetworkCapture matches against.
                    var deviceId = extension.DeviceExtensionDescriptor.PhysicalAddress;
                    if (m_networkCapturedUnits.Contains(deviceId))
                    {
                        Logger.Output.AppendFormat("*** WARNING: Already capturing network traffic for unit \"{1}\"{0}", Environment.NewLine, deviceId);
                        // A unit that is already being captured ends the whole call, so units
                        // matched after it are not started.
                        return;
                    }
                    var config = new CaptureConfig();
                    // The address becomes a folder name, so its colons turn into underscores.
                    var strippedFileName = MakeValidFileName(deviceId);
                    config.OutputFolder = Path.Combine(m_networkCapturesFolder, strippedFileName);
                    config.SizeLimit = FileSize.FromMegs(sizeLimitInMB);
                    config.TimeLimit = timeLimit;
                    config.RingBufferSize = ringBufferSize;
                    config.InterfaceMACAddress = networkAdapter;
                    // The capture filter is built from the unit's IP address.
                    config.CaptureFilter = CaptureFilter.BuildAllFromIp(extension.HIDConnectionInfo.EndPoint.Address);
                    m_captureService.StartCapture(deviceId, config);
                    Logger.Output.AppendFormat("Capture activated{0}{0}{1}{0}", Environment.NewLine, PrintCaptureConfig(config, "    "));
                    // The unit is added to the captured list only after StartCapture returns, so a
                    // start that throws leaves it out.
                    m_networkCapturedUnits.Add(deviceId);
                }
            }
        }

        private static PhysicalAddress BuildPhysicalAddress(string networkAdapterMac)
        {
            // Validates the format of the network adapter
            if (!Regex.IsMatch(networkAdapterMac, m_macRegex, RegexOptions.IgnoreCase))
            {
                Logger.Output.AppendFormat("*** ERROR: The Network Adapter MAC \"{1}\" is invalid{0}", Environment.NewLine, networkAdapterMac);
                return null;
            }
            // Builds the MAC address of the network adapter
            var match = Regex.Matches(networkAdapterMac, m_macRegex, RegexOptions.IgnoreCase);
            // Group 1 repeats five times and keeps one capture per pair, while group 2 holds the
            // last pair: "AA-BB-CC-DD-EE-FF" gives the bytes AA, BB, CC, DD, EE and FF.
            var captures = match[0].Groups[1].Captures;
            var bytes = new byte[6];
            for (var i = 0; i < 5; ++i)
            {
                bytes[i] = Byte.Parse(captures[i].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            var lastByte = match[0].Groups[2].Value;
            bytes[5] = Byte.Parse(lastByte, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new PhysicalAddress(bytes);
        }

        private List<AccessControl.Extensions.HID.VertX.DataModel.ExtensionBase> GetExtensions(string shortMac)
        {
            var bAllUnits = false;
            // Same '*' suffix rule as DeactivateNetworkCapture; without it, the text must be a
            // full short MAC and goes through GetExtension.
            if (shortMac.StartsWith("*"))
            {
                bAllUnits = true;
            }
            else if (!Regex.IsMatch(shortMac, m_shortMacRegex, RegexOptions.IgnoreCase))
            {
                Logger.Output.AppendFormat("*** ERROR: The Unit short MAC \"{1}\" is invalid{0}", Environment.NewLine, shortMac);
                return null;
            }
            var extensions = new List<AccessControl.Extensions.HID.VertX.DataModel.ExtensionBase>();
            if (!bAllUnits)
            {
                var extension = GetExtension(shortMac) as AccessControl.Extensions.HID.VertX.DataModel.ExtensionBase;
                if (extension != null)
                {
                    extensions.Add(extension);
                }
            }
            else
            {
                var queryStr = shortMac.Substring(1, shortMac.Length - 1).ToUpperInvariant();
                foreach (var extension in m_lstExtensions)
                {
                    if (extension != null)
                    {
                        var descriptor = extension.DeviceExtensionDescriptor as AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;
                        if (descriptor != null)
                        {
                            if (descriptor.MacAddressShort != null)
                            {
                                if (descriptor.MacAddressShort.ToUpper().EndsWith(queryStr))
                                {
                                    extensions.Add(extension);
                                }
                            }
                        }
                    }
                }
            }
            return extensions;
        }

        private static string MakeValidFileName(string name)
        {
            // Every character the platform forbids in file names is escaped into one regex
            // character class and replaced by '_', so "AA:BB" becomes "AA_BB".
            var invalidChars = System.Text.RegularExpressions.Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()));
            var invalidReStr = $"[{invalidChars}]";
            return System.Text.RegularExpressions.Regex.Replace(name, invalidReStr, "_");
        }

        private static string PrintCaptureConfig(CaptureConfig config, string margin)
        {
            var strBuilder = new System.Text.StringBuilder();
            // The time limit is shown as days, hours and minutes; the default of 365 days prints
            // as 365 days, 0 hours, 0 minutes.
            strBuilder.AppendFormat("{0}Output filename={2}{1}", margin, Environment.NewLine, config.CurrentCaptureFile);
            strBuilder.AppendFormat("{0}Size limit={2} MB{1}", margin, Environment.NewLine, config.SizeLimit.TotalMegs);
            strBuilder.AppendFormat("{0}Time limit={2} days, {3} hours, {4} minutes{1}",
                margin, Environment.NewLine,
                config.TimeLimit.Days, config.TimeLimit.Hours, config.TimeLimit.Minutes);
            strBuilder.AppendFormat("{0}Ring buffer size={2}{1}", margin, Environment.NewLine, config.RingBufferSize);
            strBuilder.AppendFormat("{0}From local adapter {2}{1}", margin, Environment.NewLine, config.InterfaceMACAddress);
            strBuilder.AppendFormat("{0}Capture filter \"{2}\"{1}", margin, Environment.NewLine, config.CaptureFilter.CaptureExpression);
            return strBuilder.ToString();
        }
        #endregion

        #region Attributes

        /// <summary>
        /// Defaults for captures started without explicit limits.
        /// </summary>
        const int m_defaultNetworkCaptureFileSizeInMb = 10;
        readonly TimeSpan m_defaultNetworkCaptureDuration = TimeSpan.FromDays(365);
        const uint m_defaultNetworkCaptureRingBufferSize = 100;

        /// <summary>
        /// Atomic groups: group 1 captures each leading pair and group 2 the final pair, which
        /// BuildPhysicalAddress reads.
        /// </summary>
        const string m_macRegex = "^(?>(?:([0-9a-f]{2})[:-]){5}([0-9a-f]{2}))$"; // '00:12:34:56:78:9a' or '00-12-34-56-78-9a'
        /// <summary>
        /// Short form of the same pattern, with three pairs.
        /// </summary>
        const string m_shortMacRegex = "^(?>(?:([0-9a-f]{2})[:-]){2}([0-9a-f]{2}))$"; // '02:41:7D' or '02-41-7D'
        CaptureService m_captureService = null;
        PhysicalAddress m_fixedNetworkAdapterForCaptures = null;
        bool m_isNetworkCaptureInitialized = false;
        /// <summary>
        /// Addresses of units being captured; null until the first activation initialises it.
        /// </summary>
        IList<string> m_networkCapturedUnits = null;
        string m_networkCapturesFolder = null;
        #endregion

        #region Singleton

        /// <summary>
        /// The unique instance of the ExtensionManager.
        /// </summary>
        private static readonly ExtensionManager s_oInstance = new ExtensionManager();

        /// <summary>
        /// Singleton Getter.
        /// </summary>
        public static ExtensionManager Instance
        {
            get { return s_oInstance; }
        }

        #endregion

        #region Finalizer

        /// <summary>
        /// Release unmanaged resources before being garbage collected.
        /// </summary>
        ~ExtensionManager()
        {
            // Only the capture service is released, and it exists only after a capture was
            // activated.
            if (m_captureService != null)
            {
                m_captureService.Dispose();
            }
        }

        #endregion

        private string ConfigAndLogsFolder
        {
            get
            {
                // Evaluated only once, in the constructor, which copies it into
                // m_vertXConfigurationFolder.
                return VertXFileLocation.GetVertXConfigAndLogPath(true);
            }
        }

    }
}
