using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension
{
	/// <summary>
	/// Interface for a Vertx extension
	/// </summary>
	public interface IWebConsoleCommandProvider
	{
		/// <summary>
		/// Activates a network capture for the specified unit on the specified network adapter
		/// </summary>
		/// <param name="UnitShortMac"></param>
		/// <param name="NetworkAdapterMac"></param>
		void ActivateNetworkCapture(string UnitShortMac, string NetworkAdapterMac);

		/// <summary>
		/// Activates a network capture for the specified unit
		/// </summary>
		/// <param name="UnitShortMac"></param>
		void ActivateNetworkCapture(string UnitShortMac);

		/// <summary>
		/// Activates a network capture for the specified unit with size, time and ring buffer limits
		/// </summary>
		/// <param name="UnitShortMac"></param>
		/// <param name="NetworkAdapterMac"></param>
		/// <param name="SizeLimitInMB"></param>
		/// <param name="TimeLimitInHours"></param>
		/// <param name="RingBufferSize"></param>
		void ActivateNetworkCaptureEx(string UnitShortMac, string NetworkAdapterMac, string SizeLimitInMB, string TimeLimitInHours, string RingBufferSize);

		/// <summary>
		/// Deactivates the network capture of the specified unit
		/// </summary>
		/// <param name="UnitShortMac"></param>
		void DeactivateNetworkCapture(string UnitShortMac);

		/// <summary>
		/// Sets the network adapter used for network captures
		/// </summary>
		/// <param name="NetworkAdapterMac"></param>
		void FixNetworkAdapterForCapture(string NetworkAdapterMac);

		/// <summary>
		/// Prints the network captures currently running
		/// </summary>
		void PrintCurrentlyRunningNetworkCaptures();

		/// <summary>
		/// Prints the short MAC address of the units
		/// </summary>
		void PrintUnitsShortMacAddress();

		/// <summary>
		/// Shows the Vertx configuration
		/// </summary>
		void ShowVertxConfiguration();

		/// <summary>
		/// Pushes the EEPROM content stored in the database to the specified unit
		/// </summary>
		/// <param name="Mac"></param>
		void PushEEPROMFromDbToUnit(string Mac);

		/// <summary>
		/// Clears the specified unit's EEPROM file cache. It will be loaded again later.
		/// </summary>
		/// <param name="Mac"></param>
		void ClearEEPROMCacheFileForUnit(string Mac);
		/// <summary>
		/// Reads this Vertx extension's Xml configuration on each controller and writes them down to disk
		/// And also generates the VertXConfiguration.xml file in C:\Lantedor\Lantedor.AccessControl.Extension.HID.VertX.Plugin
		/// </summary>
		void MakeVertxConfigurationFile();

		/// <summary>
		/// Retrieves all active extensions visible to this SystemRoleExtension instance and display them in the console
		/// </summary>
		void ListAllExtensions();

		/// <summary>
		/// Sets a lockdown state on the received list of Vertx units in parameter, possibly on a list of units
		/// </summary>
		/// <param name="activate">If true, lockdown is activated, otherwise lockdown is deactivated</param>
		/// <param name="onlyIfDifferent">If set to true, lockdown setting is being sent only when different from current setting</param>
		/// <param name="units">If not all, lockdown command to all vertx extensions, otherwise to a short MAC list</param>
		void Lockdown(bool activate, bool onlyIfDifferent, string units);

		/// <summary>
		/// Turns tracing on for all Vertx extensions
		/// </summary>
		void TraceAll();

		/// <summary>
		/// Sets the function of an output of the specified unit
		/// </summary>
		/// <param name="sShortMac"></param>
		/// <param name="target"></param>
		/// <param name="functionCode"></param>
		/// <param name="state"></param>
		void SetCommandOutputFunction(string sShortMac, int target, int functionCode, int state);

		/// <summary>
		/// Resets the door forced state of a door of the specified unit
		/// </summary>
		/// <param name="shortMac"></param>
		/// <param name="interfaceId"></param>
		/// <param name="door"></param>
		void ResetDoorForced(string shortMac, int interfaceId, int door);

		/// <summary>
		/// Dumps the card file of the specified unit
		/// </summary>
		/// <param name="ShortMac"></param>
		void DumpCardFile(string ShortMac);

		/// <summary>
		/// Sends a command to the specified unit
		/// </summary>
		/// <param name="shortMac"></param>
		/// <param name="cmdCode"></param>
		/// <param name="message"></param>
		/// <param name="expectedResponseCode"></param>
		void SendCommandToVertX(string shortMac, string cmdCode, string message, string expectedResponseCode);

		/// <summary>
		/// Turns tracing off for all Vertx extensions
		/// </summary>
		void TraceNone();

		/// <summary>
		/// Update the clock of a UNIT.
		/// </summary>
		/// <param name="sShortMac">Short Mac address of the Vertx extension that need to receive the command" /></param>
		void Time(string sShortMac);

		/// <summary>
		/// Overrides a set of events and prints the current event - function code mapping in the VertX eventlog, opened via an SSH client like PuTTy. 
		/// </summary>
		/// <param name="shortMac">Short Mac address of the Vertx extension that need to receive the command" /></param>
		void ShowEventsMapping(string shortMac);

		/// <summary>
		/// Checks if a Vertx server is accessible online or is on the same network segment from the current host.
		/// </summary>
		/// <param name="ipAddress"></param>
		void TestUnitNetworkAccess(string ipAddress);
		/// <summary>
		/// Dumps the VertX eventlog and configuration of one or many VertX unit to C:\Lantedor\Lantedor.AccessControl.Extension.HID.VertX.Plugin\VertXConfigurationAndEventLogFolder
		/// </summary>
		/// <param name="shortMac"></param>
		/// <param name="webUser"></param>
		/// <param name="webPassword"></param>
		void GetVertXConfigAndEventsFiles(string shortMac, string webUser, string webPassword);
		/// <summary>
		/// Cleans the C:\Lantedor\Lantedor.AccessControl.Extension.HID.VertX.Plugin\VertXConfigurationAndEventLogFolder folder if no parameters is sent or if yes is sent in confirm parameter. Otherwise, asks for confirmation before cleaning.
		/// </summary>
		/// <param name="confirm"></param>
		void CleanVertXConfigurationFolder(bool confirm);
		/// <summary>
		/// Restarts the IO-Linker function on a specified unit or all units.
		/// </summary>
		/// <param name="optionalUnitGuid"></param>
		void ForceIOLinkerRestart(string optionalUnitGuid);
		/// <summary>
		/// Returns a VertX extension instance from its MAC address
		/// </summary>
		/// <param name="sMac"></param>
		/// <returns></returns>
		ExtensionBase GetExtension(string sMac);
	}
}
