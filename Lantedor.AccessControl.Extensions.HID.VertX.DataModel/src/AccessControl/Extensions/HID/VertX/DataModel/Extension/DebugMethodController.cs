using System.Reflection;
using Lantedor.AccessControl.Extensions;
using Lantedor.AccessControl.Interfaces.AccessManager;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform;
using Lantedor.Platform.Interfaces;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension
{
   /// <summary>
   /// Debug methods available through the web console
   /// </summary>
   public sealed class DebugMethodController
   {
      /// <summary>
      /// The static initializer runs the constructor on first use of the class, so both driver
      /// assemblies are loaded before any console command runs; a load failure surfaces as a type
      /// initialization error on every command.
      /// </summary>
      public static DebugMethodController s_instance = new DebugMethodController();
      public static DebugMethodController Instance
      {
         get { return s_instance; }
      }

      private const string VertXCommands = "VertX commands";
      private const string VertXTraces = "VertX traces";

      private Assembly _vertxAssembly;
      private IWebConsoleCommandProvider _vertxExtensionManager;
      private Assembly _secureVertxAssembly;
      private IWebConsoleCommandProvider _secureVertxExtensionManager;
      private readonly Diagnostics.Logging.ILogger m_oLogger;

      /// <summary>
      /// Private so the only instance is the one created by the static field.
      /// </summary>
      private DebugMethodController()
      {
         m_oLogger = EtwLog.LogManager.GetClassLogger<VertXLogger>(typeof(DebugMethodController), VertXLogger.Log);

         // The secure driver is loaded first, but both must load, because every fan-out command
         // below calls both providers unconditionally.
         _secureVertxAssembly = Assembly.LoadFrom("Lantedor.AccessControl.Extensions.HID.VertX.Secure.dll");
         // The provider is the static Instance property of the driver's ExtensionManager, read by
         // reflection; a renamed type or property makes GetType or GetProperty return null and the
         // constructor fail.
         _secureVertxExtensionManager = (IWebConsoleCommandProvider) _secureVertxAssembly.GetType("Lantedor.AccessControl.Extensions.HID.VertX.Secure.ExtensionManager").GetProperty("Instance").GetValue(null, null);

         _vertxAssembly = Assembly.LoadFrom("Lantedor.AccessControl.Extensions.HID.VertX.dll");
         // The standard driver's manager lives in a different namespace from the secure one, so
         // the two type names are not interchangeable.
         _vertxExtensionManager = (IWebConsoleCommandProvider) _vertxAssembly.GetType("Lantedor.Sentinel.DeviceExtension.VertX.ExtensionManager").GetProperty("Instance").GetValue(null, null);
      }

      /// <summary>
      /// Send an arbitrary command to a VertX unit
      /// </summary>
      /// <param name="shortMac">short MAC address of the target VertX (for example: AABBCC)</param>
      /// <param name="cmdCode">Command code to send (see VertXCmd.h for supported commands)</param>
      /// <param name="message">Content to send along with the command</param>
      /// <param name="expectedResponseCode">Expected command response (can be empty)</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "SendCommandToVertX", Description = "Send command to the specified unit", IsHidden = false, IsSecured = false)]
      public static void SendCommandToVertX(string shortMac, string cmdCode, string message, string expectedResponseCode)
      {
         // Per-unit routing: a unit known to the secure driver is served only by it; any other
         // MAC, including one neither driver knows, falls through to the standard driver.
         if (Instance._secureVertxExtensionManager.GetExtension(shortMac) != null)
            Instance._secureVertxExtensionManager.SendCommandToVertX(shortMac, cmdCode, message, expectedResponseCode);
         else
            Instance._vertxExtensionManager.SendCommandToVertX(shortMac, cmdCode, message, expectedResponseCode);
      }

      /// <summary>
      /// Activate extension trace for all configured VertX units
      /// </summary>
      [UserCommand(VertXTraces)]
      [DebugMethod(DisplayName = "TraceAll", Description = "Activate traces on all extensions")]
      public static void TraceAll()
      {
         // Commands with no unit argument go to both drivers, secure first, so each driver acts on
         // the units it serves.
         Instance._secureVertxExtensionManager.TraceAll();
         Instance._vertxExtensionManager.TraceAll();
      }

      /// <summary>
      /// Set the output function on the target VertX
      /// </summary>
      /// <param name="sShortMac">short MAC address of the target VertX unit</param>
      /// <param name="target">Output number (1 for first output, 2 for second, etc.)</param>
      /// <param name="functionCode">Code of the function to execute</param>
      /// <param name="state">Not used for now</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "SetCommandOutputFunction", Description = "Send command to the extension", IsHidden = true, IsSecured = false)]
      public static void SetCommandOutputFunction(string sShortMac, int target, int functionCode, int state)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(sShortMac) != null)
            Instance._secureVertxExtensionManager.SetCommandOutputFunction(sShortMac, target, functionCode, state);
         else
            Instance._vertxExtensionManager.SetCommandOutputFunction(sShortMac, target, functionCode, state);
      }

      /// <summary>
      /// Deactivate extension trace for all configured VertX units
      /// </summary>
      [UserCommand(VertXTraces)]
      [DebugMethod(DisplayName = "TraceNone", Description = "Deactivate traces on all extensions")]
      public static void TraceNone()
      {
         Instance._secureVertxExtensionManager.TraceNone();
         Instance._vertxExtensionManager.TraceNone();
      }

      /// <summary>
      /// Resets a door forced open on the specied Door (1, 2)
      /// </summary>
      /// <param name="shortMac">short MAC address of the VertX unit (for example: AABBCC)</param>
      /// <param name="interfaceId">ID of the interface</param>
      /// <param name="door">Door number to reset (1 or 2)</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "ResetDoorForced", Description = "Resets a door forced open on the specied Door (1, 2)]", IsHidden = false, IsSecured = false)]
      public static void ResetDoorForced(string shortMac, int interfaceId, int door)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(shortMac) != null)
            Instance._secureVertxExtensionManager.ResetDoorForced(shortMac, interfaceId, door);
         else
            Instance._vertxExtensionManager.ResetDoorForced(shortMac, interfaceId, door);
      }

      /// <summary>
      /// Requests the dump of the card file for a given unit
      /// </summary>
      /// <param name="ShortMac">short MAC address of the VertX unit (for example: AABBCC)</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "DumpCardFile", Description = "Requests the dump of the card file for a given unit", IsHidden = false, IsSecured = false)]
      public static void DumpCardFile(string ShortMac)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(ShortMac) != null)
            Instance._secureVertxExtensionManager.DumpCardFile(ShortMac);
         else
            Instance._vertxExtensionManager.DumpCardFile(ShortMac);
      }

      /// <summary>
      /// Prints the timestamp of the specified unit.
      /// 
      ///		time <shortMacAddress>
      ///	</summary>
      /// <param name="sShortMac">Short Mac address of the VertX unit</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "time", Description = "Prints the timestamp of the specified unit.\n\r\n\r\ttime <shortMacAddress>\n\r")]
      public static void Time(string sShortMac)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(sShortMac) != null)
            Instance._secureVertxExtensionManager.Time(sShortMac);
         else
            Instance._vertxExtensionManager.Time(sShortMac);
      }

      /// <summary>
      /// Shows the event mappings of a VertX unit
      /// </summary>
      /// <param name="shortMac">short MAC address of the target VertX (for example: AABBCC)</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "EventMappings", Description = "Send command to the specified unit")]
      public static void ShowEventsMapping(string shortMac)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(shortMac) != null)
            Instance._secureVertxExtensionManager.ShowEventsMapping(shortMac);
         else
            Instance._vertxExtensionManager.ShowEventsMapping(shortMac);
      }

      /// <summary>
      /// Get VertX config And Events Files online
      /// </summary>
      /// <param name="shortMac">short MAC address of the target VertX (for example: AABBCC)</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Get VertX Config And Events Files", Description = "Test network accessibility of unit.", IsHidden = false, IsSecured = false)]
      public static void GetVertXConfigAndEventsFiles(string shortMac, string webUser, string webPassword)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(shortMac) != null)
            Instance._secureVertxExtensionManager.GetVertXConfigAndEventsFiles(shortMac, webUser, webPassword);
         else
            Instance._vertxExtensionManager.GetVertXConfigAndEventsFiles(shortMac, webUser, webPassword);
      }

      /// <summary>
      /// Activate WinPcap network capture for a given unit
      /// </summary>
      /// <param name="UnitShortMac">short MAC address of the VertX unit</param>
      /// <param name="NetworkAdapterMac">"last component of the GUID of the corresponding network adapter as provided by the 'ifconfig all' command.</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Activate Network Capture", Description = "Active WinPcap network capture for a given unit (can prefix with '*' for wildcard selection)")]
      public static void ActivateNetworkCapture(string UnitShortMac, string NetworkAdapterMac)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(UnitShortMac) != null)
            Instance._secureVertxExtensionManager.ActivateNetworkCapture(UnitShortMac, NetworkAdapterMac);
         else
            Instance._vertxExtensionManager.ActivateNetworkCapture(UnitShortMac, NetworkAdapterMac);
      }

      /// <summary>
      /// Activate WinPcap network capture for a given unit
      /// </summary>
      /// <param name="UnitShortMac">short MAC address of the VertX unit</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Activate Network Capture on selected network adapter", Description = "Active WinPcap network capture for a given unit on the preselected network adapter (can prefix with '*' for wildcard selection)")]
      public static void ActivateNetworkCapture(string UnitShortMac)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(UnitShortMac) != null)
            Instance._secureVertxExtensionManager.ActivateNetworkCapture(UnitShortMac);
         else
            Instance._vertxExtensionManager.ActivateNetworkCapture(UnitShortMac);
      }

      /// <summary>
      /// Activate WinPcap network capture for a given unit
      /// </summary>
      /// <param name="UnitShortMac">short MAC address of the VertX unit</param>
      /// <param name="NetworkAdapterMac">"last component of the GUID of the corresponding network adapter as provided by the 'ifconfig all' command.</param>
      /// <param name="SizeLimitInMB">The maximum file size in bytes, from 4096 to 500000000. If this parameter is set to 0, the tool will run with no size limit.</param>
      /// <param name="TimeLimitInHours">The elapsed time limit in hour, from 0.1 to 24.0. If this parameter is set to 0.0, the tool will run with no time limit.</param>
      /// <param name="RingBufferSize">The number of files to use in ring buffer, from 2 to 100. If this parameter is set to 0, the tool will run with no ring buffer limit.</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Activate Network Capture (Ex)", Description = "Active WinPcap network capture for a given unit (can prefix with '*' for wildcard selection)")]
      public static void ActivateNetworkCaptureEx(string UnitShortMac, string NetworkAdapterMac, string SizeLimitInMB, string TimeLimitInHours, string RingBufferSize)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(UnitShortMac) != null)
            Instance._secureVertxExtensionManager.ActivateNetworkCaptureEx(UnitShortMac, NetworkAdapterMac, SizeLimitInMB, TimeLimitInHours, RingBufferSize);
         else
            Instance._vertxExtensionManager.ActivateNetworkCaptureEx(UnitShortMac, NetworkAdapterMac, SizeLimitInMB, TimeLimitInHours, RingBufferSize);
      }

      /// <summary>
      /// Deactivate WinPcap network capture for a given unit
      /// </summary>
      /// <param name="UnitShortMac">short MAC address of the VertX unit</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Deactivate Network Capture", Description = "Deactivate WinPcap network capture for a given unit (can prefix with '*' for wildcard selection)")]
      public static void DeactivateNetworkCapture(string UnitShortMac)
      {
         if (Instance._secureVertxExtensionManager.GetExtension(UnitShortMac) != null)
            Instance._secureVertxExtensionManager.DeactivateNetworkCapture(UnitShortMac);
         else
            Instance._vertxExtensionManager.DeactivateNetworkCapture(UnitShortMac);
      }

      /// <summary>
      /// Select default network adapter to do the WinPCap network capture for all units
      /// </summary>
      /// <param name="NetworkAdapterMac">"last component of the GUID of the corresponding network adapter as provided by the 'ifconfig all' command.</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Fix Network Adapter for Capture", Description = "Select a default network adapter to use with the corresponding network capture command")]
      public static void FixNetworkAdapterForCapture(string NetworkAdapterMac)
      {
         // The adapter choice is stored in both drivers so the single-argument
         // ActivateNetworkCapture works whichever driver serves the unit.
         Instance._secureVertxExtensionManager.FixNetworkAdapterForCapture(NetworkAdapterMac);
         Instance._vertxExtensionManager.FixNetworkAdapterForCapture(NetworkAdapterMac);
      }

      /// <summary>
      /// Print currently running network captures
      /// </summary>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Show activate Network captures")]
      public static void PrintCurrentlyRunningNetworkCaptures()
      {
         Instance._secureVertxExtensionManager.PrintCurrentlyRunningNetworkCaptures();
         Instance._vertxExtensionManager.PrintCurrentlyRunningNetworkCaptures();
      }

      /// <summary>
      /// Print all VertX units' short MAC address
      /// </summary>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Show units short mac address")]
      public static void PrintUnitsShortMacAddress()
      {
         Instance._secureVertxExtensionManager.PrintUnitsShortMacAddress();
         Instance._vertxExtensionManager.PrintUnitsShortMacAddress();
      }

      /// <summary>
      /// Shows the current values of the Vertx configuration
      /// </summary>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Show current values of VertxConfig.gconfig", Description = "Shows the current values of the Vertx configuration", IsHidden = false, IsSecured = false)]
      public static void ShowVertxConfiguration()
      {
         Instance._secureVertxExtensionManager.ShowVertxConfiguration();
         Instance._vertxExtensionManager.ShowVertxConfiguration();
      }

      /// <summary>
      /// Pushes the EEPROM values from the database to a unit
      /// </summary>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Push EEPROM values to Unit", Description = "Push the EEPROM values from the database to a unit", IsHidden = false, IsSecured = false)]
      public static void PushEEPROMFromDbToUnit(string Mac)
      {
         // Unlike the per-unit commands above, this is not routed by GetExtension; both drivers
         // receive the MAC and each decides whether it serves the unit.
         Instance._secureVertxExtensionManager.PushEEPROMFromDbToUnit(Mac);
         Instance._vertxExtensionManager.PushEEPROMFromDbToUnit(Mac);
      }

      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Clear EEPROM cache for Unit", Description = "Clear the EEPROM cache for a unit", IsHidden = false, IsSecured = false)]
      public static void ClearEEPROMCacheFileForUnit(string Mac)
      {
         Instance._secureVertxExtensionManager.ClearEEPROMCacheFileForUnit(Mac);
         Instance._vertxExtensionManager.ClearEEPROMCacheFileForUnit(Mac);
      }

      /// <summary>
      /// Makes a new VertxConfig.gconfig with the current values of the Vertx configuration (or default values)
      /// </summary>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Make new VertxConfig.gconfig", Description = "Makes a new VertxConfig.gconfig with the current values of the Vertx configuration (or default values)", IsHidden = false, IsSecured = false)]
      public static void MakeVertxConfigurationFile()
      {
         Instance._secureVertxExtensionManager.MakeVertxConfigurationFile();
         Instance._vertxExtensionManager.MakeVertxConfigurationFile();
      }

      /// <summary>
      /// List extensions
      /// </summary>
      [DebugMethod(DisplayName = "ls", Description = "List all VertX extensions")]
      public static void ListAllExtensions()
      {
         Instance._secureVertxExtensionManager.ListAllExtensions();
         Instance._vertxExtensionManager.ListAllExtensions();
      }

      /// <summary>
      /// Activates the lockdown for the given units
      /// </summary>
      [DebugMethod(DisplayName = "Lockdown", Description = "Activates the lockdown for the given units", IsHidden = true, IsSecured = false)]
      public static void Lockdown(bool activate, bool onlyIfDifferent, string units)
      {
         // Both drivers receive the same unit list; an exception from the secure driver stops the
         // call before the standard driver is reached.
         Instance._secureVertxExtensionManager.Lockdown(activate, onlyIfDifferent, units);
         Instance._vertxExtensionManager.Lockdown(activate, onlyIfDifferent, units);
      }

      /// <summary>
      /// Test network accessibility of unit.
      /// </summary>
      /// <param name="ipAddress">IP address of the unit</param>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Test Unit Network Access", Description = "Test network accessibility of unit.", IsHidden = false, IsSecured = false)]
      public static void TestUnitNetworkAccess(string ipAddress)
      {
         Instance._secureVertxExtensionManager.TestUnitNetworkAccess(ipAddress);
         Instance._vertxExtensionManager.TestUnitNetworkAccess(ipAddress);
      }

      /// <summary>
      /// Remove VertXConfiguration Folder power used for testing
      /// </summary>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Clean VertX Configuration Folder", Description = "Deletes the VertxConfiguration folder.", IsHidden = false, IsSecured = false)]
      public static void CleanVertXConfigurationFolder(bool confirm)
      {
         // The confirm flag is passed through unchanged; each driver decides what to do when it is
         // false.
         Instance._secureVertxExtensionManager.CleanVertXConfigurationFolder(confirm);
         Instance._vertxExtensionManager.CleanVertXConfigurationFolder(confirm);
      }

      /// <summary>
      /// Forces the IOLinker to restart
      /// </summary>
      [UserCommand(VertXCommands)]
      [DebugMethod(DisplayName = "Force IOLinker restart", Description = "When set will restart the IOLinker task even if a new file was not pushed to the unit.", IsHidden = false, IsSecured = false)]
      public static void ForceIOLinkerRestart(string optionalUnitGuid)
      {
         // The argument may be empty or null per its name; the drivers receive it as given.
         Instance._secureVertxExtensionManager.ForceIOLinkerRestart(optionalUnitGuid);
         Instance._vertxExtensionManager.ForceIOLinkerRestart(optionalUnitGuid);
      }
   }

   /// <summary>
   /// Cache the last zone state received from IOLinker
   /// </summary>
   public sealed class ZoneStateInfo
   {
      public string ActiveEventId { get; set; }
      public Synergis.Common.Enumerations.ZoneArmingState ArmingState { get; set; }
      public Synergis.Common.Enumerations.ZoneState CurrentState { get; set; }
      public string NormalEventId { get; set; }
      public string TroubleEventId { get; set; }
      public string ArmedEventId { get; set; }
      public string DisarmedEventId { get; set; }

      /// <summary>
      /// Lets callers tell an Unknown state that was never reported apart from a reported one after
      /// a reconnect.
      /// </summary>
      public bool IsStateBeenReportedByIOLinkerSinceConnect { get; set; }
      public bool IsArmedStateBeenReportedByIOLinkerSinceConnect { get; set; }

      /// <summary>
      /// Until IOLinker reports, both states are Unknown and every event id is null.
      /// </summary>
      public ZoneStateInfo()
      {
         ArmingState = Synergis.Common.Enumerations.ZoneArmingState.Unknown;
         CurrentState = Synergis.Common.Enumerations.ZoneState.Unknown;
         NormalEventId = null;
         ActiveEventId = null;
         TroubleEventId = null;
         ArmedEventId = null;
         DisarmedEventId = null;
      }
   }
}
