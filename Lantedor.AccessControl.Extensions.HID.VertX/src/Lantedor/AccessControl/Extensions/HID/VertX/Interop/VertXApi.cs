/*
 * Wraps the text command protocol of VertX controllers behind static calls. Most methods build a
 * body of semicolon-separated fields, frame it with Format into a header of a four-digit command
 * code and length, and hand it to the shared VertXConnectionManager. The Async methods start a
 * send tagged with a caller identifier and name the reply code to wait for, usually the command
 * code plus 1000, while the card record helpers send synchronously and return the reply's result
 * code. Card updates read the current record with GetCardRecord2, change fields and write it back
 * through AddModCardRecord2. Alarms are drained from CircularFile under a lock shared with the
 * alarm count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Threading;
using System.Runtime.CompilerServices;

using Lantedor.AccessControl.Extensions.HID.VertX.Common;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using EtwLog;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using System.Net;
using static Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation.JitInsertionData;
using ILogger = Lantedor.Diagnostics.Logging.ILogger;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interop
{
	public static class VertXApi
	{
		private static ILogger Logger { get; set; }

		static VertXApi()
		{
			Logger = LogManager.GetClassLogger(typeof(VertXApi), VertXLogger.Log);
		}

		#region Card Management API 

		/// <summary>
		/// Command code for a PIN request; the next constant is the reply code awaited for it,
		/// following the command-plus-1000 pattern.
		/// </summary>
		public const int VERTX_REQUEST_PIN = 100;
		public const int VERTX_REQUEST_PIN_RSP = 1100;

		/// <summary>
		/// Builds a new card record and writes it synchronously through AddModCardRecord2,
		/// returning its result code. Door access groups are copied into eight fixed slots, unused
		/// slots staying 0; PIN, start date, start time and end time all go as 0, with card set 0,
		/// format flag 1 and access type 1. The end date is 0 for an active card and a fixed past
		/// date otherwise.
		/// </summary>
		public static int AddCard(char[] macAddr, string cardNumber, bool activate, bool extendedGrantTime, bool antipassbackExemption, AccessGroup accessGroup, uint uniqueId)
		{
			int nerr = 0;
			int nCardSetID = 0;
			int nNoFormat = 1;
			uint[] m_nAccAreaID = new uint[8];
			accessGroup.DoorAccessGroups.CopyTo(m_nAccAreaID, 0);

			int accessType = 1;
			uint uniqueID = uniqueId;

			int extendedAccess = (extendedGrantTime) ? 1 : 0;
			int passbackExempt = (antipassbackExemption) ? 1 : 0;
			int pinCmds = 0;
			int inElevGroup = (int)accessGroup.ElevatorAccessGroup;

			char[] cf_Start_Time = "0".ToCharArray();
			// Shares the start-time array, so an active card sends 0 here too.
			char[] cf_End_Date = (activate) ? cf_Start_Time : "2000/01/01".ToCharArray();

			uint escortID = 0;
			int outElevGroup = 0;
			int pinExempt = 0;
			char[] ex = "0".ToCharArray();

			if (nerr == 0)
			{
				nerr = AddModCardRecord2(macAddr,
					nCardSetID,
					nNoFormat,
					cardNumber.ToCharArray(),
					ex,
					accessType,
					uniqueID,
					(int)m_nAccAreaID[0],
					(int)m_nAccAreaID[1],
					(int)m_nAccAreaID[2],
					(int)m_nAccAreaID[3],
					(int)m_nAccAreaID[4],
					(int)m_nAccAreaID[5],
					(int)m_nAccAreaID[6],
					(int)m_nAccAreaID[7],
					extendedAccess,
					passbackExempt,
					pinCmds, ex,
					ex,
					cf_End_Date,
					ex,
					escortID,
					inElevGroup,
					outElevGroup,
					pinExempt);
			}

			return nerr;
		}

		/// <summary>
		/// Generic form of the Async calls: the caller supplies both the command code and the reply
		/// code to wait for, and gets back whatever BeginSend returns.
		/// </summary>
		public static int AsyncSendCommandToVertX(int ident, char[] macAddr, int cmdCode, string message, int expectedResponseCode)
		{
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(cmdCode, message), expectedResponseCode);
		}

		public static int AsyncSendRequestPin(int ident, char[] macAddr, int interfaceNumber, int readerAddress, TimeSpan timeoutSpan)
		{
			// Body is interface;reader;0; with the third field always 0. This call also passes the
			// caller's timeout and false as the last BeginSend argument.
			string cmdText = string.Format("{0};{1};{2};", interfaceNumber, readerAddress, 0);
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(VERTX_REQUEST_PIN, cmdText), VERTX_REQUEST_PIN_RSP, timeoutSpan, false);
		}

		public static int AsyncCmdOutputFunction(int ident, char[] macAddr, int target, int bit, int state)
		{
			// Example: target 2, bit 3, state 1 give the body 2;3;1; and the frame
			// 0094;0016;2;3;1;.
			string cmdText = string.Format("{0};{1};{2};", target, bit, state);
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(94, cmdText), 1094);
		}

		/// <summary>
		/// Build a VertX message to contact a Vertx controller
		/// </summary>
		public static int AsyncContactController(int nCookie, IPAddress ip, int port, string sharedSeed)
		{
			// Starts a connection rather than a send; the address goes over in its text form with
			// the shared seed, and no MAC address is passed.
			return VertXConnectionManager.Instance.BeginConnect(nCookie, ip.ToString(), port, sharedSeed);
		}

		/// <summary>
		/// Issue a command to the VertX controller to return the controller's information block
		/// </summary>
		public static int AsyncControllerInfo(int ident, char[] macAddr)
		{
			// Empty body, so the frame is only the header 0079;0010;.
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(79, string.Empty), 1079);
		}

		/// <summary>
		/// Issue a command to a device to discover the presence of Interface modules in the specified chain.
		/// </summary>
		public static int AsyncDiscoverInterfaces(int ident, char[] macAddr, int chain, TimeSpan timeout)
		{
			// The chain number is the whole body and Format appends the semicolon, e.g. chain 1
			// gives 0092;0012;1;.
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(92, chain.ToString()), 1092, timeout, false);
		}

		public static int AsyncDownloadInterfaceCode(int ident, char[] macAddr, int interfaceNumber, bool fProgram)
		{
			// fProgram selects command 3 with reply 1003; otherwise command 4 with reply 1004 is
			// sent, both carrying only the interface number.
			if (fProgram)
			{
				return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(3, interfaceNumber.ToString()), 1003);
			}
			else
			{
				return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(4, interfaceNumber.ToString()), 1004);
			}
		}

		/// <summary>
		/// Build a VertX message for CHANGE OVER DB Command
		/// </summary>
		public static int AsyncExecuteChangeOverDB(int ident, char[] macAddr, int numCardHolders)
		{
			// A cardholder count of zero is raised to 1 before it is sent.
			if (numCardHolders == 0)
			{
				numCardHolders = 1;
			}

			// Blocks the calling thread for the configured delay, the same wait used by
			// ExecutePreindexDBAsync and ExecuteReloadDBAsync.
			Thread.Sleep(Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration.VertXConfiguration.Config.AccessDbOperationDelay); // Giving some time for device to prepare card database.
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(52, numCardHolders.ToString()), 1052);

		}

		public static int AsyncGetCardholderStatus(int ident, char[] macAddr, uint uniqueId)
		{
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(76, uniqueId.ToString()), 1076);
		}

		internal static int AsyncGetHiOModuleVersions(int nCookie, char[] macAddr, TimeSpan timeout)
		{
			return VertXConnectionManager.Instance.BeginSend(nCookie, macAddr, Format(109, string.Empty), 1109, timeout, false);
		}

		internal static int AsyncGetHiOOperationMode(int nCookie, char[] macAddr, TimeSpan timeout)
		{
			return VertXConnectionManager.Instance.BeginSend(nCookie, macAddr, Format(99, string.Empty), 1099, timeout, false);
		}

		public static int AsyncGetInputStatus(int ident, char[] macAddr, int target)
		{
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(95, target.ToString()), 1095);
		}

		public static int AsyncGetLocalA2DLimits(int nCookie, char[] macAddr, V1000LocalA2DAddress eLocalA2DAddress)
		{
			// The enum's integer value is the whole body; AsyncSetLocalA2DLimits and
			// AsyncSetLocalDebounce send the same value as their first field.
			return VertXConnectionManager.Instance.BeginSend(nCookie, macAddr, Format(54, ((int)eLocalA2DAddress).ToString()), 1054);
		}

		public static int AsyncGetLocalDebounce(int nCookie, char[] macAddr, V1000LocalA2DAddress eLocalA2DAddress)
		{
			return VertXConnectionManager.Instance.BeginSend(nCookie, macAddr, Format(83, ((int)eLocalA2DAddress).ToString()), 1083);
		}

		public static int AsyncGetSystemTime(int ident, char[] macAddr)
		{
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(19, string.Empty), 1019);
		}

		public static int AsyncWriteEEPROM(int ident, char[] macAddr, int target, char[] address, int bytes, char[] data)
		{
			// The short overload treats the write as the last one, passing lastWrite as true.
			return AsyncWriteEEPROM(ident, macAddr, target, address, bytes, data, true);
		}

		public static int AsyncWriteEEPROM(int ident, char[] macAddr, int target, char[] address, int bytes, char[] data, bool lastWrite)
		{
			// Body is target;address;bytes;data;commit; where the commit flag comes from
			// ShouldCommitWrite, which returns true for any arguments, so the flag sent is 1.
			var appendedData = string.Format("{0};{1};{2};{3};{4};",
				target,
				new string(address),
				bytes,
				new string(data),
				ShouldCommitWrite(VertXConfiguration.Config.CommitWriteEepromOnlyOnLastValue, lastWrite) ? "1" : "0");

			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(7, appendedData), 1007);
		}

		public static async Task<int> CompileCardDatabase(IVertXCardBuilder vertXCardBuilder, string sPath, string sInputFile, string sIdentFile, string sAccessFile, string sFmtsFile, string sCardsetFile, string sLogFile, int nLoglvl)
		{
			// The parameters object only feeds the trace below; BeginBuildCards receives the raw
			// arguments, so changing one does not change the other.
			var parameters = new BuildCardsParameters
			{
				Path = sPath,
				InputFile = sInputFile,
				IdentFile = sIdentFile,
				AccessFile = sAccessFile,
				FormatsFile = sFmtsFile,
				CardsetFile = sCardsetFile,
				LogFile = sLogFile,
				LogLevel = nLoglvl
			};

			Logger.TraceInformation("sPath: {0}, sInputFile: {1}, sIdentFile: {2}, sAccessFile: {3}, sFmtsFile: {4}, sCardsetFile: {5}, sLogFile: {6}, nLoglvl: {7}",
				parameters.Path, parameters.InputFile, parameters.IdentFile, parameters.AccessFile,
				parameters.FormatsFile, parameters.CardsetFile, parameters.LogFile, parameters.LogLevel);

			// EndBuildCards is called straight after BeginBuildCards with no callback or state;
			// Task.FromResult is already complete, so the await never yields and the method
			// finishes on the calling thread.
			var asyncAwaiter = vertXCardBuilder.BeginBuildCards(sPath, sInputFile, sIdentFile, sAccessFile, sFmtsFile, sCardsetFile, sLogFile, nLoglvl, null, null);

			return await Task.FromResult(vertXCardBuilder.EndBuildCards(asyncAwaiter));

		}

		public static async Task<int> DecompileCardDatabase(IVertXCardBuilder vertXCardBuilder, string path, string identFile, string accessFile, string formatFile, string cardsetFile, string outputFile, string logFile, int logLevel)
		{
			var parameters = new DumpCardFileParameters
			{
				Path = path,
				IdentFile = identFile,
				AccessFile = accessFile,
				FormatsFile = formatFile,
				CardsetFile = cardsetFile,
				LogFile = logFile,
				LogLevel = logLevel,
				OutputFile = outputFile
			};

			Logger.TraceInformation("path: {0}, identFile: {1}, accessFile: {2}, formatFile: {3}, cardsetFile: {4}, outputFile: {5}, logFile: {6}, logLevel: {7}",
				parameters.Path, parameters.IdentFile, parameters.AccessFile, parameters.FormatsFile,
				parameters.CardsetFile, parameters.OutputFile, parameters.LogFile, parameters.LogLevel);

			// Same pattern as CompileCardDatabase: the parameters object is only logged and the
			// dump is ended at once, so the await completes synchronously.
			var asyncAwaiter = vertXCardBuilder.BeginDumpCardFile(path, identFile, accessFile, formatFile, cardsetFile, outputFile, logFile, logLevel, null, null);
			return await Task.FromResult(vertXCardBuilder.EndDumpCardFile(asyncAwaiter));

		}

		/// <summary>
		/// Reads one card record through GetCardRecord2 and renders it as tab-separated label and
		/// value lines; when the read returns a nonzero code, that code is returned as text
		/// instead, so callers must tell the two forms apart. The StringBuilder capacities only
		/// size the initial buffers, since GetCardRecord2 clears and refills them.
		/// </summary>
		public static string DumpCardRecord(char[] macAddr, string sCardNumber)
		{
			int cardSetID = 0;
			int noFormat = 1;

			StringBuilder startDate = new StringBuilder(11);
			StringBuilder endDate = new StringBuilder(11);
			StringBuilder startTime = new StringBuilder(9);
			StringBuilder endTime = new StringBuilder(9);
			StringBuilder cardNumber = new StringBuilder(33);
			StringBuilder pin = new StringBuilder(16);
			cardNumber.Append(sCardNumber);
			// Card number and PIN go into the query with card set 0 and format flag 1; every other
			// variable is overwritten when the read succeeds.
			pin.Append("0");

			int accessType = 0;
			uint uniqueID = 0;
			int accessGroup1 = 0;
			int accessGroup2 = 0;
			int accessGroup3 = 0;
			int accessGroup4 = 0;
			int accessGroup5 = 0;
			int accessGroup6 = 0;
			int accessGroup7 = 0;
			int accessGroup8 = 0;
			int extendedAccess = 0;
			int passbackExempt = 0;
			int pinCmds = 0;

			uint escortID = 0;
			int inElevGroup = 0;
			int outElevGroup = 0;
			int deleted = 0;
			int pinExempt = 0;

			int retransmit = GetCardRecord2(macAddr,
				ref cardSetID,
				ref noFormat,
				cardNumber,
				pin,
				ref accessType,
				ref uniqueID,
				ref accessGroup1,
				ref accessGroup2,
				ref accessGroup3,
				ref accessGroup4,
				ref accessGroup5,
				ref accessGroup6,
				ref accessGroup7,
				ref accessGroup8,
				ref extendedAccess,
				ref passbackExempt,
				ref pinCmds,
				startDate,
				startTime,
				endDate,
				endTime,
				ref escortID,
				ref inElevGroup,
				ref outElevGroup,
				ref deleted,
				ref pinExempt
				);

			// Only 0 counts as success here, although GetCardRecord2 already parses the reply for
			// any nonnegative code.
			if (retransmit == 0)
			{

				var encodedString = new StringBuilder();
				encodedString.AppendLine(string.Format("Unique ID:\t{0}", uniqueID));
				encodedString.AppendLine(string.Format("Card number:\t{0}", sCardNumber));
				encodedString.AppendLine(string.Format("Card set ID:\t{0}", cardSetID));
				encodedString.AppendLine(string.Format("No format used:\t{0}", noFormat));
				encodedString.AppendLine(string.Format("Access type:\t{0}", accessType));
				encodedString.AppendLine(string.Format("Access Group 1:\t{0}", accessGroup1));
				encodedString.AppendLine(string.Format("Access Group 2:\t{0}", accessGroup2));
				encodedString.AppendLine(string.Format("Access Group 3:\t{0}", accessGroup3));
				encodedString.AppendLine(string.Format("Access Group 4:\t{0}", accessGroup4));
				encodedString.AppendLine(string.Format("Access Group 5:\t{0}", accessGroup5));
				encodedString.AppendLine(string.Format("Access Group 6:\t{0}", accessGroup6));
				encodedString.AppendLine(string.Format("Access Group 7:\t{0}", accessGroup7));
				encodedString.AppendLine(string.Format("Access Group 8:\t{0}", accessGroup8));
				encodedString.AppendLine(string.Format("Extended access:\t{0}", extendedAccess));
				encodedString.AppendLine(string.Format("Antipassback exempt:\t{0}", passbackExempt));
				encodedString.AppendLine(string.Format("Pin commands:\t{0}", pinCmds));
				encodedString.AppendLine(string.Format("Escort ID:\t{0}", escortID));
				encodedString.AppendLine(string.Format("In elevator:\t{0}", inElevGroup));
				encodedString.AppendLine(string.Format("Out elevator:\t{0}", outElevGroup));
				encodedString.AppendLine(string.Format("Deleted:\t{0}", deleted));
				encodedString.AppendLine(string.Format("Pin exempt:\t{0}", pinExempt));
				encodedString.AppendLine(string.Format("Start date:\t{0} {1}", startDate, startTime));
				encodedString.AppendLine(string.Format("End date:\t{0} {1}", endDate, endTime));

				return encodedString.ToString();
			}
			else
			{
				return retransmit.ToString();
			}
		}

		public static string GetConnectedControllers()
		{
			// Joins the short MACs of all current connections with commas, e.g. two controllers
			// give mac1,mac2; the last comma is removed, and no connections give an empty string.
			// 65535 is only the initial capacity.
			StringBuilder sb = new StringBuilder(65535);
			foreach (var vx in VertXConnectionManager.Instance.Connections)
			{
				sb.Append(vx.ShortMac);
				sb.Append(",");
			}
			if (sb.Length > 0)
			{
				sb.Remove(sb.Length - 1, 1);//remove last character
			}
			return sb.ToString();
		}

		public static string GetNextAlarm()
		{
			string result = null;

			// Locks on the CircularFile type, the same object NumberOfUnreadAlarms locks on, so
			// the count check and the removal happen together. Returns null when no alarm is
			// pending.
			lock (typeof(CircularFile))
			{
				if (CircularFile.PendingAlarmCount > 0)
				{
					result = CircularFile.RemoveAlarm();
					// The queue-depth counter is decremented only when one exists, one step for
					// each removed alarm.
					PerformanceCounter alarmQueueDepthCounter = ExtensionBase.AlarmQueueDepthCounter;
					if (alarmQueueDepthCounter != null)
					{
						alarmQueueDepthCounter.Decrement();
					}
				}
			}
			return result;
		}

		public static int NumberOfUnreadAlarms()
		{
			lock (typeof(CircularFile))
			{
				return CircularFile.PendingAlarmCount;
			}
		}

		public static int ResetOneCardholderStatus(char[] macAddress, uint uniqueID)
		{
			string cmdTextCore = string.Format("{0};", uniqueID);
			// Sends command 77 synchronously with the unique ID as its only field and returns the
			// reply's result code.
			return VertXConnectionManager.Instance.Send(macAddress, Format(77, cmdTextCore), 1077).Result;
		}

		public static void ShutdownDll()
		{
			// The connection manager is disposed before the alarm store.
			VertXConnectionManager.Instance.Dispose();
			CircularFile.Dispose();
		}

		public static bool TerminateConnection(char[] cMacAddressShort)
		{
			bool result = false;
			if (cMacAddressShort != null)
			{
				// The terminate message goes out while the connection is still held, and Drop
				// removes it afterwards. Only a null MAC yields false; nothing here reports
				// whether the terminate succeeded.
				VertXConnectionManager.Instance.SendTerminate(cMacAddressShort);
				VertXConnectionManager.Instance.Drop(cMacAddressShort);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Read-modify-write of a card record: fetches it with GetCardRecord2, replaces the door
		/// groups, the in-elevator group, the antipassback and extended-time flags and the end
		/// date, keeps every other field as read, and writes it back with AddModCardRecord2.
		/// Returns the read's code when it is not 0, else the write's code.
		/// </summary>
		public static int UpdateCredentialInfo(char[] macAddr, string sCardNumber, bool fEnableCard, bool extendedGrantTime, bool antipassbackExemption, AccessGroup accessGroups)
		{
			var lstAccessGroups = new List<uint>(accessGroups.DoorAccessGroups);

			// Pads the door groups with zeros to eight, then adds the elevator group as the ninth;
			// e.g. three door groups gain five zeros. With more than eight door groups the loop
			// adds nothing and the count passes 9, so the check below throws.
			for (int i = 8 - lstAccessGroups.Count; i > 0; i--)
			{
				lstAccessGroups.Add(0);
			}
			lstAccessGroups.Add(accessGroups.ElevatorAccessGroup);

			if (lstAccessGroups.Count != 9)
			{ throw new ArgumentException("lstAccessGroups"); }


			StringBuilder startDate = new StringBuilder(11);
			StringBuilder endDate = new StringBuilder(11);
			StringBuilder startTime = new StringBuilder(9);
			StringBuilder endTime = new StringBuilder(9);
			StringBuilder cardNumber = new StringBuilder(33);
			StringBuilder pin = new StringBuilder(16);
			cardNumber.Append(sCardNumber);
			pin.Append("0");
			int carsetID = 0;
			int noFormat = 1;

			int accessType = 0;
			uint uniqueID = 0;
			int accessGroup1 = 0;
			int accessGroup2 = 0;
			int accessGroup3 = 0;
			int accessGroup4 = 0;
			int accessGroup5 = 0;
			int accessGroup6 = 0;
			int accessGroup7 = 0;
			int accessGroup8 = 0;
			int extendedAccess = 0;
			int passbackExempt = 0;
			int pinCmds = 0;
			uint escortID = 0;
			int inElevGroup = 0;
			int outElevGroup = 0;
			int deleted = 0;
			int pinExempt = 0;

			int retransmit = GetCardRecord2(macAddr,
				ref carsetID,
				ref noFormat,
				cardNumber,
				pin,
				ref accessType,
				ref uniqueID,
				ref accessGroup1,
				ref accessGroup2,
				ref accessGroup3,
				ref accessGroup4,
				ref accessGroup5,
				ref accessGroup6,
				ref accessGroup7,
				ref accessGroup8,
				ref extendedAccess,
				ref passbackExempt,
				ref pinCmds,
				startDate,
				startTime,
				endDate,
				endTime,
				ref escortID,
				ref inElevGroup,
				ref outElevGroup,
				ref deleted,
				ref pinExempt
				);

			if (retransmit == 0)
			{
				passbackExempt = (antipassbackExemption == true) ? 1 : 0;
				extendedAccess = (extendedGrantTime == true) ? 1 : 0;

				accessGroup1 = (int)lstAccessGroups[0];
				accessGroup2 = (int)lstAccessGroups[1];
				accessGroup3 = (int)lstAccessGroups[2];
				accessGroup4 = (int)lstAccessGroups[3];
				accessGroup5 = (int)lstAccessGroups[4];
				accessGroup6 = (int)lstAccessGroups[5];
				accessGroup7 = (int)lstAccessGroups[6];
				accessGroup8 = (int)lstAccessGroups[7];

				inElevGroup = (int)lstAccessGroups[8];


				// Card number, PIN, start date, start time and end time are trimmed before going
				// back; the end date is 0 when enabling and a fixed past date when disabling, as
				// in AddCard.
				retransmit = AddModCardRecord2(
					 macAddr,
					 carsetID,
					 noFormat,
					 cardNumber.ToString().Trim().ToCharArray(),
					 pin.ToString().Trim().ToCharArray(),
					 accessType,
					 uniqueID,
					 accessGroup1,
					 accessGroup2,
					 accessGroup3,
					 accessGroup4,
					 accessGroup5,
					 accessGroup6,
					 accessGroup7,
					 accessGroup8,
					 extendedAccess,
					 passbackExempt,
					 pinCmds,
					 startDate.ToString().Trim().ToCharArray(),
					 startTime.ToString().Trim().ToCharArray(),
					 fEnableCard ? "0".ToCharArray() : "2000/01/01".ToCharArray(),
					 endTime.ToString().Trim().ToCharArray(),
					 escortID,
					 inElevGroup,
					 outElevGroup,
					 pinExempt
				 );
			}

			return retransmit;
		}

		/// <summary>
		/// Sends the full card record as command 24 and returns the reply's result code. Literal 0
		/// fields fill the slots after passbackExempt, after pinCmds and before pinExempt, and each
		/// date and time are joined with a dash, e.g. 0 and 0 give 0-0. This field order is not the
		/// order GetCardRecord2 reads from the reply, where the card number precedes the card set
		/// ID and a deleted flag sits at field 9, so each layout must be edited on its own.
		/// </summary>
		private static int AddModCardRecord2(char[] macAddr,
			int cardSetID,
			int noFormat,
			char[] cardNumber,
			char[] pin,
			int accessType,
			uint uniqueID,
			int accessGroup1,
			int accessGroup2,
			int accessGroup3,
			int accessGroup4,
			int accessGroup5,
			int accessGroup6,
			int accessGroup7,
			int accessGroup8,
			int extendedAccess,
			int passbackExempt,
			int pinCmds,
			char[] startDate,
			char[] startTime,
			char[] endDate,
			char[] endTime,
			uint escortID,
			int inElevGroup,
			int outElevGroup,
			int pinExempt)
		{
			var appendedData = string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12};{13};{14};0;{15};{16};0;{17}-{18};{19}-{20};{21};{22};{23};0;{24};",
				cardSetID,
				noFormat,
				new string(cardNumber),
				new string(pin),
				accessType,
				uniqueID,
				accessGroup1,
				accessGroup2,
				accessGroup3,
				accessGroup4,
				accessGroup5,
				accessGroup6,
				accessGroup7,
				accessGroup8,
				passbackExempt,
				extendedAccess,
				pinCmds,
				new string(startDate),
				new string(startTime),
				new string(endDate),
				new string(endTime),
				escortID,
				inElevGroup,
				outElevGroup,
				pinExempt);

			return VertXConnectionManager.Instance.Send(macAddr, Format(24, appendedData), 1024).Result;
		}

		/// <summary>
		/// Frames a command: null becomes empty, a nonempty body gets a trailing semicolon unless
		/// the command is 102, and the header carries the command code and a length, each at least
		/// four digits. The length counts the ten header characters plus the body: command 76 with
		/// body 123 gives 123; and the frame 0076;0014;123;. An empty body gives length 10.
		/// </summary>
		private static string Format(int commandCode, string message)
		{
			if (message == null)
			{
				message = string.Empty;
			}

			if ((message.Length > 0) && (commandCode != 102))
			{
				if (!message.EndsWith(";"))
				{
					message += ";";
				}
			}

			var messageLength = message.Length + 10;
			return string.Format("{0:d4};{1:d4};{2}", commandCode, messageLength, message);
		}

		private static int GetCardRecord2(char[] macAddr,
			ref int cardSetID,
			ref int noFormat,
			StringBuilder cardNumber,
			StringBuilder pin,
			ref int accessType,
			ref uint uniqueID,
			ref int accessGroup1,
			ref int accessGroup2,
			ref int accessGroup3,
			ref int accessGroup4,
			ref int accessGroup5,
			ref int accessGroup6,
			ref int accessGroup7,
			ref int accessGroup8,
			ref int extendedAccess,
			ref int passbackExempt,
			ref int pinCmds,
			StringBuilder startDate,
			StringBuilder startTime,
			StringBuilder endDate,
			StringBuilder endTime,
			ref uint escortID,
			ref int inElevGroup,
			ref int outElevGroup,
			ref int deleted,
			ref int pinExempt)
		{
			// Queries command 25 with the card number, card set, format flag and PIN taken from
			// the current argument values. On a nonnegative result the reply is split on
			// semicolons and read by fixed position; fields 0 to 2 and 19, 21, 23 and 29 are not
			// read. A short reply or a non-numeric field makes the indexing or int.Parse throw,
			// and the exception reaches the caller.
			string query = string.Format("{0};{1};{2};{3};",
				cardNumber, cardSetID, noFormat, pin);
			var result = VertXConnectionManager.Instance.Send(macAddr, Format(25, query), 1025);

			if (result.Result >= 0)
			{
				string[] identified = result.Response.Split(';');

				//Parse out the parameters
				cardSetID = int.Parse(identified[4]);
				noFormat = int.Parse(identified[5]);
				cardNumber.Remove(0, cardNumber.Length);
				cardNumber.Append(identified[3]);
				pin.Remove(0, pin.Length);
				pin.Append(identified[6]);
				accessType = int.Parse(identified[7]);
				uniqueID = uint.Parse(identified[8]);
				deleted = int.Parse(identified[9]);
				accessGroup1 = int.Parse(identified[10]);
				accessGroup2 = int.Parse(identified[11]);
				accessGroup3 = int.Parse(identified[12]);
				accessGroup4 = int.Parse(identified[13]);
				accessGroup5 = int.Parse(identified[14]);
				accessGroup6 = int.Parse(identified[15]);
				accessGroup7 = int.Parse(identified[16]);
				accessGroup8 = int.Parse(identified[17]);
				passbackExempt = int.Parse(identified[18]);
				extendedAccess = int.Parse(identified[20]);
				pinCmds = int.Parse(identified[22]);

				startDate.Remove(0, startDate.Length);
				startTime.Remove(0, startTime.Length);
				endDate.Remove(0, endDate.Length);
				endTime.Remove(0, endTime.Length);

				// Date and time share one field split on dashes, e.g. a-b fills the date with a
				// and the time with b; anything after a second dash is dropped.
				if (identified[24].Contains("-"))
				{
					startDate.Append(identified[24].Split('-')[0]);
					startTime.Append(identified[24].Split('-')[1]);
				}
				else
				{
					// These values are not sent by xF readers.  Zero indicates "not set".
					startDate.Append("0");
					startTime.Append("0");
				}

				if (identified[25].Contains("-"))
				{
					endDate.Append(identified[25].Split('-')[0]);
					endTime.Append(identified[25].Split('-')[1]);
				}
				else
				{
					// These values are not sent by xF readers.  Zero indicates "not set".
					endDate.Append("0");
					endTime.Append("0");
				}

				escortID = uint.Parse(identified[26]);
				inElevGroup = int.Parse(identified[27]);
				outElevGroup = int.Parse(identified[28]);
				pinExempt = int.Parse(identified[30]);
			}

			return result.Result;
		}

		internal static bool ShouldCommitWrite(bool commitWriteEepromOnlyOnLastValue, bool isLastWrite)
		{
			return true;
		}

		internal static int ExecutePreindexDBAsync(int cookie, char[] macAddr)
		{
			// Same configured pre-send wait as AsyncExecuteChangeOverDB; Format turns the null
			// body into an empty one, giving the frame 0107;0010;.
			Thread.Sleep(VertXConfiguration.Config.AccessDbOperationDelay); // Giving some time for device to prepare card database.
			return VertXConnectionManager.Instance.BeginSend(cookie, macAddr, Format(107, null), 1107);

		}

		internal static int ExecuteReloadDBAsync(int cookie, char[] macAddr)
		{
			Thread.Sleep(VertXConfiguration.Config.AccessDbOperationDelay); // Giving some time for device to prepare card database.
			return VertXConnectionManager.Instance.BeginSend(cookie, macAddr, Format(108, null), 1108);
		}

		internal static int RestartTaskAsync(int cookie, char[] macAddr, GatewayTask task)
		{
			// The task enum's integer value is the only field.
			return VertXConnectionManager.Instance.BeginSend(cookie, macAddr, Format(12, ((int)task).ToString()), 1012);
		}

		public static int AsyncSetHiOOperationMode(int nCookie, char[] cMacAddressShort, HiOOperationMode mode, string password, TimeSpan timeout)
		{
			// Body is mode;password; with the mode sent as its integer value.
			string message = string.Format("{0};{1};", (int)mode, password);
			return VertXConnectionManager.Instance.BeginSend(nCookie, cMacAddressShort, Format(98, message), 1098, timeout, false);
		}

		public static int AsyncSetLocalA2DLimits(int nCookie, char[] cMacAddressShort, V1000LocalA2DAddress eLocalA2DAddress, string sHRUL, string sHRLL, string sLRUL, string sLRLL)
		{
			// Five fields: the A2D address value followed by the four limit strings in the order
			// given, each sent as passed.
			string message = string.Format("{0};{1};{2};{3};{4};", (int)eLocalA2DAddress, sHRUL, sHRLL, sLRUL, sLRLL);
			return VertXConnectionManager.Instance.BeginSend(nCookie, cMacAddressShort, Format(55, message), 1055);
        }

		public static int AsyncSetLocalDebounce(int nCookie, char[] cMacAddressShort, V1000LocalA2DAddress eLocalA2DAddress, byte nIterations)
		{
			// The iteration count goes as a decimal byte, 0 to 255.
			string message = string.Format("{0};{1};", (int)eLocalA2DAddress, nIterations);
			return VertXConnectionManager.Instance.BeginSend(nCookie, cMacAddressShort, Format(84, message), 1084);
		}

		public static int AsyncSetLocalRelayTimer(int nCookie, char[] mac, int nRelayID, int nPeriodInMs)
		{
			string message = string.Format("{0};{1};", nRelayID, nPeriodInMs);
			return VertXConnectionManager.Instance.BeginSend(nCookie, mac, Format(57, message), 1057);
		}

		public static int AsyncUploadCurrentMsgs(int nCookie, char[] cMacAddressShort)
		{
			return VertXConnectionManager.Instance.BeginSend(nCookie, cMacAddressShort, Format(60, string.Empty), 1062);
		}


		public static int AsyncSetLogicalInput(int ident, char[] macAddr, uint logicalInput, bool isSet)
		{
			// Logical inputs are limited to 1 through 65535; 0 or anything larger is logged and
			// rejected with ArgumentOutOfRangeException before anything is sent.
			if ((logicalInput < 1) || (logicalInput > 0xFFFF))
			{
				Logger.TraceInformation(string.Format("Warning: AsyncSetLogicalInput [ident:{0}]: logical input must be in the range [1,65535]. Passed value is {1}", ident, logicalInput));
				throw new ArgumentOutOfRangeException("logicalInput", "Range is [1,65535]");
			}
			// isSet is sent as 1 or 0.
			string cmdText = string.Format("{0};{1};", logicalInput, (isSet) ? "1" : "0");
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(14, cmdText), 1014);
		}

		public static int AsyncSetSystemTime(int ident, char[] macAddr, DateTime dt, TimeSpan timeout, bool disconnectOnTimeout)
		{
			// Fields are month;day;year;hour;minute;second; zero-padded, with a four-digit year;
			// e.g. 9:05:07 ends the body with 09;05;07;. The caller's timeout and disconnect
			// choice pass straight to BeginSend.
			string cmdText = string.Format("{0:d2};{1:d2};{2:d4};{3:d2};{4:d2};{5:d2};", dt.Month, dt.Day, dt.Year, dt.Hour, dt.Minute, dt.Second);
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(18, cmdText), 1018, timeout, disconnectOnTimeout);
		}

		public static int AsyncSetSystemTimeZone(int ident, char[] macAddr, TimeSpan timeout, bool disconnectOnTimeout)
		{
			// The zone string is fixed; no local zone is sent.
			string cmdText = "UTC0;";
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(88, cmdText), 1088, timeout, disconnectOnTimeout);
		}

		public static int AsyncStopTask(int ident, char[] macAddr, int target)
		{
			// The body already ends in a semicolon, so Format adds none.
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(13, target.ToString() + ";"), 1013);
		}

		public static int AsyncReadA2D(int ident, char[] macAddr, int interfaceNumber, int target)
		{
			// No trailing semicolon here; Format appends it, e.g. interface 1 and target 2 give
			// 1;2;.
			string cmdText = string.Format("{0};{1}", interfaceNumber, target);
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(97, cmdText), 1097);
		}

		public static int AsyncReadInterfaceMemory(int ident, char[] macAddr, int target, int memoryType, char[] address, int bytes)
		{
			// Body is target;memoryType;address;bytes; followed by a literal d field.
			string cmdText = string.Format("{0};{1};{2};{3};d;", target, memoryType, new string(address), bytes);
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(6, cmdText), 1006);
		}

		public static int AsyncStatusGetInput(int ident, char[] macAddr, int target)
		{
			// Same command and reply as AsyncGetInputStatus; the explicit semicolon yields the
			// identical frame.
			string cmdText = string.Format("{0};", target);
			return VertXConnectionManager.Instance.BeginSend(ident, macAddr, Format(95, cmdText), 1095);
		}
    #endregion //end interface other commands
	}
}
