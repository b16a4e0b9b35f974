using Lantedor.AccessControl.Extensions.HID.VertX.Common.DataTypes;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Abstract class of a communication client used to communicate with VertX units
    /// </summary>
    public abstract class AbstractCommClient
    {
        #region Events
        /// <summary>
        /// Event raised when we receive data from a unit.
        /// </summary>
        public event VoidDelegate<string> TraceReceived;

        /// <summary>
        /// Event raised when we have data we want to trace somewhere.
        /// </summary>
        public event VoidDelegate<string, string> Trace;
        #endregion

        #region Properties
        /// <summary>
        /// The endpoint we are connected to. This endpoint is the endpoint of the 
        /// unit we connected to, where we always connected to the 4050 port.
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; protected set; }

        /// <summary>
        /// The mac address reported by the network controller on the unit we are connected to.
        /// </summary>
        public string MacAddress
        {
            get
            {
                // Until a MAC has been received, an all-zero placeholder is returned so trace
                // output always has a key.
                if (m_fullMac == null)
                    return "00:00:00:00:00:00";  // default mac address if there wasn't any reported.

                return m_fullMac;
            }
        }
        #endregion

        //------------------------------------------
        #region Public Methods

        /// <summary>
        /// Store the full mac address each time we reconnect to a unit who either just migrated or just got discover.
        /// </summary>
        /// <param name="fullMac"></param>
        public void OnStateMachineMacAddressReceived(string fullMac)
        {
            m_fullMac = fullMac;
        }

        /// <summary>
        /// Send a command on the telenet channel to the unit we are connected too.
        /// </summary>
        /// <param name="commandExpectingResponse"></param>
        /// <param name="response"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public bool SendCommandWithResponse(string commandExpectingResponse, out string response, TimeSpan timeout)
        {
            // Create a command that expecting an answer.
            TelnetCommandWithRawResponse command = new TelnetCommandWithRawResponse(commandExpectingResponse);
            // The response is waited on separately from sending, so the reply is matched to this
            // command object.
            SendCommand(command);

            if (command.WaitForResponse(timeout))
            {
                response = command.RawResponse;
                return true;
            }

            // if we don't have a response use the default.
            response = String.Empty;
            return false;
        }

        /// <summary>
        /// Send a command on the telenet channel to the unit we are connected too.
        /// </summary>
        /// <param name="commandExpectingResponse"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public bool SendCommandWithResponse(string commandExpectingResponse, out string response)
        {
            return SendCommandWithResponse(commandExpectingResponse, out response, VertXConfiguration.Config.TelnetWaitOnResponseTimeout);
        }

        /// <summary>
        /// Send a command on the telenet channel to the unit we are connected too.
        /// </summary>
        /// <param name="sCommand"></param>
        /// <returns></returns>
        protected bool SendCommand(string sCommand)
        {
            TelnetCommand command = new TelnetCommand(sCommand);
            SendCommand(command);

            // The wait uses the send-command sleep setting as its timeout, so a false result can
            // mean the reply was only slow.
            return command.WaitForResponse(VertXConfiguration.Config.TelenetSendCommandSleep);
        }

        /// <summary>
        /// Send a command to the unit that we are connected to.
        /// </summary>
        /// <param name="rebootCommand"></param>
        public virtual void SendCommand(TelnetCommand rebootCommand)
        {
        }

        /// <summary>
        /// This command will be sent until "tasks" return the critical tasks are running.
        /// </summary>
        /// <returns></returns>
        public bool WaitForBootupCompletion()
        {
            // wait for the unit to reboot
            DateTime startTime = DateTime.Now;
            TimeSpan delta;
            TelnetCommandCriticalTaskRunning command = null;

            // A new status command is sent on every pass. The 2 s pause is skipped on the first
            // pass and once the tasks are running. The total time can go past WaitForMonitorTask
            // by up to one 4 s wait plus one 2 s sleep.
            do
            {
                // in case the critical tasks are not all running, wait a while.
                if (command != null && !command.CriticalTasksAreRunning)
                    Thread.Sleep(2000);

                command = new TelnetCommandCriticalTaskRunning();
                SendCommand(command);

                command.WaitForResponse(4000);  // this is always a fast command.

                delta = DateTime.Now - startTime;
            }
            while (!command.CriticalTasksAreRunning && delta < VertXConfiguration.Config.WaitForMonitorTask);

            return command.CriticalTasksAreRunning;
        }

        /// <summary>
        /// Get the remaining free memory in all partition of a unit
        /// </summary>
        /// <returns>
        /// A list of KeyValuePairs where the key is the partition name
        /// and the value is the remaining free memory in bytes of that partition.
        /// </returns>
        public List<KeyValuePair<string, int>> GetAvailableMemory()
        {
            TelnetCommandAvailableMemory command = new TelnetCommandAvailableMemory();
            SendCommand(command);

            if (command.WaitForResponse(VertXConfiguration.Config.AvailableMemoryTimeout))
                return command.AvailableMemory;

            // A timeout gives an empty list, so callers cannot tell it apart from a unit that
            // reports no partitions.
            return new List<KeyValuePair<string, int>>();
        }

        /// <summary>
        /// Retrieve the firmware location of every known board type.
        /// </summary>
        /// <returns></returns>
        public Dictionary<BoardType, BoardFirmwareLocation> GetFirmwareLocation()
        {
            TelnetCommandFirmwareLocation command = new TelnetCommandFirmwareLocation();
            SendCommand(command);

            // A fixed 2 s timeout is used here instead of a configured value; a timeout gives an
            // empty map.
            if (command.WaitForResponse(2000))
                return command.FirmwareLocation;

            return new Dictionary<BoardType, BoardFirmwareLocation>();
        }

        /// <summary>
        /// Retrieve the MemoryBoardType for this unit.
        /// </summary>
        /// <returns></returns>
        public ExpansionType GetExpansionType()
        {
            TelnetCommandMemoryExpansionType command = new TelnetCommandMemoryExpansionType();
            SendCommand(command);

            if (command.WaitForResponse(VertXConfiguration.Config.AvailableMemoryTimeout))
                return command.MemoryExpansionType;

            // A timeout is reported as ExpansionType.None.
            return ExpansionType.None;
        }

        /// <summary>
        /// Verify the validity of the connection by sending a simple command with a known prompt.
        /// </summary>
        /// <returns>True/False whether or not, we have a valid connection state with the unit we are connected to.</returns>
        public bool IsNetworkConnectionValid()
        {
            bool fValid = false;

            try
            {
                // if that command succeeded then, we still have a pretty good active connection.
                fValid = this.SendCommand("pwd");
            }
            catch (Exception)
            {
            }

            return fValid;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public virtual void Dispose(bool disposed)
        {
            // Dropping the subscribers stops further trace callbacks after disposal.
            TraceReceived = null;
            Trace = null;
        }

        #endregion
        //------------------------------------------
        #region Protected Methods

        /// <summary>
        /// Write to some sort of logging agent.
        /// </summary>
        /// <param name="trace"></param>
        protected void OnTrace(string trace)
        {
            // Get the IP as a string. If the IP is null just give the default remote ip
            string strIp = "0.0.0.0";

            if (RemoteEndPoint != null && RemoteEndPoint.Address != null)
            {
                strIp = RemoteEndPoint.Address.ToString();
            }

            // Trace is keyed by the MAC with the IP prefixed; TraceReceived gets the bare text.
            Trace?.Invoke(this.MacAddress, $"[{strIp}] {trace}");
            TraceReceived?.Invoke(trace);
        }
        #endregion

        #region Private Fields
        private string m_fullMac;
        #endregion
    }
}
